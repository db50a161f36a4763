/*
 * Parameterless callback signature; the handler receives no data and returns nothing.
 */
namespace TORTARIX.Views
{
    public delegate void StartupOpenStatus();
}
