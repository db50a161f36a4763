/*
 * Holds the title and column header texts for a device-neighbor table as plain strings. They are
 * filled either by the five-argument constructor or one by one after the empty constructor.
 */
namespace TORTARIX.Models
{
    public class DeviceNeighbor
    {
        #region Properties

        public string DeviceNeighborTitle { get; set; }
     
        public string HeaderSrNO { get; set; }

        public string HeaderDevice { get; set; }

        public string HeaderNoOfNeighbors { get; set; }

        public string HeaderNeighborsName { get; set; }

        #endregion

        #region Constructor

        public DeviceNeighbor(string deviceNeighborTitle, string headerSrNO, string headerDevice, string headerNoOfNeighbors, string headerNeighborsName)
        { 
            DeviceNeighborTitle = deviceNeighborTitle;

            HeaderSrNO = headerSrNO;

            HeaderDevice = headerDevice;

            HeaderNoOfNeighbors = headerNoOfNeighbors;

            HeaderNeighborsName = headerNeighborsName;
        }

        /// <summary>
        /// Leaves every property null until the caller assigns it.
        /// </summary>
        public DeviceNeighbor()
        {

        }

        #endregion
    }
}
