/*
 * Represents one row of a material bill: serial number, part number, device model number, device
 * type and quantity.
 */
namespace TORTARIX.Models
{
    public class MaterialBillItems
    {
        #region Properties
        public int SrNO { get; set; }

        public string PartNumer { get; set; }

        public string DeviceModelNumber { get; set; }

        public int Quantity { get; set; }

        public string DeviceType { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Sets every property except PartNumer, which stays null until assigned separately.
        /// </summary>
        public MaterialBillItems(int srNo, string deviceType, string deviceModelNumber, int quanity)
        {
            SrNO = srNo;
            DeviceType = deviceType;
            DeviceModelNumber = deviceModelNumber;
            Quantity = quanity;
        }

        public MaterialBillItems()
        {
            
        }
        #endregion
    }


}
