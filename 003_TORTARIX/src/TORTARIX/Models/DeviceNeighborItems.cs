namespace TORTARIX.Models
{
    /// <summary>
    /// A row of the neighbours table of the network report.
    /// </summary>
    public class DeviceNeighborItems
    {
        public int SrNO { get; set; }

        public string Device { get; set; }

        public int NoOfNeighbors { get; set; }

        public string NeighborsName { get; set; }
    }
}
