/*
 * Callback signature that receives the Control to be given focus.
 */
using System.Windows.Controls;

namespace TORTARIX.Views.Common
{
    public delegate void ShowWindowAndFocusdelegate(Control controlToFocus);
}
