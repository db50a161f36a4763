/*
 * Parameterless callback signature that signals a value change.
 */
namespace TORTARIX.Views.Common
{
    public delegate void ValueChangedDelegate();
}
