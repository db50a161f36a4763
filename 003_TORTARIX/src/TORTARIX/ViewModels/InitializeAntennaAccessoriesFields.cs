/*
 * Parameterless callback signature that carries no data to its handler.
 */
namespace TORTARIX.ViewModels
{
 
    public delegate void InitializeAntennaAccessoriesFields();
}
