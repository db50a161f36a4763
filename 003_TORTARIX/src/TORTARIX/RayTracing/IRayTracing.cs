/*
 * Contract for code that rates a link's quality as a LinkQuality value.
 */
using TORTARIX.Models;
using TORTARIX.Helpers;

namespace TORTARIX.RayTracing
{
    public interface IRayTracing
    {
        LinkQuality CalculateLinkQuality();
    }
}
