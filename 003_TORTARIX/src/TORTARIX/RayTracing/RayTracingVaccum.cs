using System;
using TORTARIX.Helpers;

namespace TORTARIX.RayTracing
{
    /// <summary>
    /// Propagation in free space (vacuum): no obstacle changes a link, so its quality is the one
    /// <see cref="LinkHelper"/> computes from the free-space path loss; this approach adds nothing to it.
    /// </summary>
    public class RayTracingVaccum : IRayTracing
    {
        /// <summary>
        /// Not used: free-space links are rated by <see cref="LinkHelper"/>.
        /// </summary>
        public LinkQuality CalculateLinkQuality()
        {
            throw new NotSupportedException("Free-space links are rated by LinkHelper.");
        }
    }
}
