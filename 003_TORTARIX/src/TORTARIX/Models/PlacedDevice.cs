/*
 * Holds a note, a title and six column header strings, set through the constructor or the public
 * setters.
 */
namespace TORTARIX.Models
{
    public class PlacedDevice
    {
        public string PlacedDeviceNote { get; set; }
        public string PlacedDeviceTitle { get; set; }
        public string HeaderSrNO {get;set;}
        public string HeaderDevice { get; set; }
        public string HeaderXCoordinate { get; set; }
        public string HeaderYCoordinate { get; set; }
        public string HeaderLatitude { get; set; }
        public string HeaderLongitude { get; set; }

        /// <summary>
        /// Fills six of the eight properties; HeaderLatitude and HeaderLongitude stay null unless
        /// assigned separately.
        /// </summary>
        public PlacedDevice(string placedDeviceNote,string placedDeviceTitle, string headerSrNO,string headerDevice,string headerXCoordinate, string headerYCoordinate)
        {
            this.PlacedDeviceNote = placedDeviceNote;
            this.PlacedDeviceTitle = placedDeviceTitle;
            this.HeaderSrNO = headerSrNO;
            this.HeaderDevice = headerDevice;
            this.HeaderXCoordinate = headerXCoordinate;
            this.HeaderYCoordinate = headerYCoordinate;
        }
        public PlacedDevice()
        {

        }
    }
}
