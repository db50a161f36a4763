using System.Xml.Serialization;
using System.Collections.Generic;

namespace TORTARIX.Models
{
    /// <summary>
    /// This model class represents object for Network Plan Report which is generated for the given plan. Generated plan can be either valid or invalid.
    /// </summary>
    public class NetworkReports
    {
        #region Properties
        public List<FrontPage> frontPage { set; get; }
        public List<TableOfContent> tableOfContent { set; get; }
        public List<MaterialBill> materialBill { set; get; }
        public List<MaterialBillItems> ListOfMaterialBillItem { set; get; }
        public List<PlacedDevice> placedDevice { set; get; }
        public List<PlacedDeviceItems> ListOfPlacedDeviceItems { set; get; }
        public List<ConnectivityReport> connectivityReport { set; get; }
        public List<ConnectivityReportItem> ListOfConnectivityReportItem { set; get; }
        public List<NetworkMap> networkMap { set; get; }
        public List<DeviceNeighbor> deviceNeighbor { get; set; }
        public List<DeviceNeighborItems> ListOfDeviceNeighborItem { get; set; }
        #endregion      
    }
}
