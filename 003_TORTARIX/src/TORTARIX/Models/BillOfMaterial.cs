/*
 * Holds three lists of bill-of-material data with no initialization, so each list starts null.
 */
using System.Collections.Generic;

namespace TORTARIX.Models
{
    public class BillOfMaterial
    {
        public List<FrontPage> frontPage { get; set; }

        public List<MaterialBill> materialBill { get; set; }

        public List<MaterialBillItems> ListOfMaterialBillItem { get; set; }
    }
}
