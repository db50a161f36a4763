/*
 * Parameterless callback signature that signals a quantity change and carries no data.
 */
namespace TORTARIX.Views.Device
{
    public delegate void QuantityChangedDelegate();
}
