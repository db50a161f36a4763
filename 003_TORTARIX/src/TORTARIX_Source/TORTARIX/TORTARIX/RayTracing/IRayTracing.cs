using TORTARIX.Models;
using TORTARIX.Helpers;

namespace TORTARIX.RayTracing
{
    public interface IRayTracing
    {
        LinkQuality CalculateLinkQuality();
    }

    public enum LinkQuality
    {
        Good = 1,
        Medium = 2,
        Poor = 3,
        NoLink = 4
    }
}
