/*
 * Holds a title, five section captions and a page-number string for each section, with no logic of
 * its own.
 */
namespace TORTARIX.Models
{
    public class TableOfContent
    {
        public string Title { get; set; }
        public string BillofMaterials { get; set; }
        public string DevicePlacement { get; set; }
        public string NetworkConnectivity { get; set; }
        public string NetworkMap { get; set; }
        public string NeighborDevices { get; set; }
        public string BillofMaterialsPageNumber { get; set; }
        public string DevicePlacementPageNumber { get; set; }
        public string NetworkConnectivityPageNumber { get; set; }
        public string NetworkMapPageNumber { get; set; }
        public string NeighborDevicesPageNumber { get; set; }
    }
}
