/*
 * Callback signature that receives the RadioModel to act on.
 */
using TORTARIX.Models;

namespace TORTARIX.ViewModels
{
    public delegate void SetInternalAntennaGain(RadioModel radioModel);
}
