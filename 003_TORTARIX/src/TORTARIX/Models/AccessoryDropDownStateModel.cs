/*
 * Holds the state for an accessory drop-down: whether it is enabled and its items, which start as
 * an empty list.
 */
using System.Collections.Generic;

namespace TORTARIX.Models
{
    public class AccessoryDropDownStateModel
    {
        public AccessoryDropDownStateModel()
        {
            Items = new List<object>();
        }

        public bool IsEnable { get; set; }
        public List<object> Items { get; set; }
    }
}
