/*
 * Holds a bill of materials' title and its column header captions as plain settable strings;
 * nothing here checks or formats the values.
 */
namespace TORTARIX.Models
{
    public class MaterialBill
    {
        public string MaterialBillTitle { get; set; }
        public string HeaderSrNO { get; set; }
        public string HeaderPartNumer { get; set; }
        public string HeaderDeviceModelNumber { get; set; }
        public string HeaderQuantity { get; set; }

        public string HeaderDeviceType { get; set; }

        /// <summary>
        /// Sets the title and four headers; HeaderPartNumer is not an argument, so it stays null
        /// unless assigned afterwards.
        /// </summary>
        public MaterialBill(string materialBillTitle, string headerSrNO, string headerDeviceType, string headerDeviceModelNumber, string headerQuantity)
        {
            MaterialBillTitle = materialBillTitle;
            HeaderSrNO = headerSrNO;
            HeaderDeviceType = headerDeviceType;
            HeaderDeviceModelNumber = headerDeviceModelNumber;
            HeaderQuantity = headerQuantity;
        }

        public MaterialBill()
        {
        }
    }
}
