/*
 * Plain data holders: PlacedDeviceItems carries one placed device's serial number, name and
 * coordinates as strings, and CableMetadataModel carries a cable's identity, connection loss and a
 * map of string keys to double values.
 */
using System.Collections.Generic;
using System.ComponentModel;

using TORTARIX.Repository;
using TORTARIX.Resources;

namespace TORTARIX.Models
{
    public class PlacedDeviceItems
    {
        public int SrNO
        {
            get;
            set;
        }
        public string Device
        {

            get;
            set;
        }
        public string XCoordinate
        {
            get;
            set;
        }
        public string YCoordinate
        {
            get;
            set;
        }
        public string Latitude
        {
            get;
            set;
        }
        public string Longitude
        {
            get;
            set;
        }

        /// <summary>
        /// Latitude and Longitude stay null after this constructor.
        /// </summary>
        public PlacedDeviceItems(int srNo, string device, string xCoordinate, string yCoordinate)
        {
            this.SrNO = srNo;
            this.Device = device;
            this.XCoordinate = xCoordinate;
            this.YCoordinate = yCoordinate;
        }


        /// <summary>
        /// Leaves every property at its default: all strings null and SrNO 0.
        /// </summary>
        public  PlacedDeviceItems()
        {

        }
    }
     public class CableMetadataModel : ModelBase
    {
        #region FIELDS & PROPERTIES

        public const string DescriptionPropName = "Description";

        public string Id
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string PartNumber
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }

        public double ConnectionLoss
        {
            get;
            set;
        }

        /// <summary>
        /// Starts as an empty dictionary, so it is null only if the setter is given null.
        /// </summary>
        Dictionary<string, double> _operatingFrequencies = new Dictionary<string, double>();
        public Dictionary<string, double> OperatingFrequencies
        {
            get { return _operatingFrequencies; }
            set { _operatingFrequencies = value; }
        }
        #endregion
    }
}
