/*
 * Factory that maps a condition string to a ray-tracing approach; only the "Vaccum" condition
 * yields an instance.
 */
using TORTARIX.Helpers;
using TORTARIX.Models;

namespace TORTARIX.RayTracing
{
    public class AccessRayTracing : RayTracingFactory
    {
        public const string VACCUM_RAY_TRACING = "Vaccum";

        public override IRayTracing GetRayTracingApproach(string rayTracingCondition)
        {
            IRayTracing rayTracingApproach = null;
            switch (rayTracingCondition)
            {
                case VACCUM_RAY_TRACING:
                    rayTracingApproach = new RayTracingVaccum();
                    break;
            }

            // Any other condition, including null, matches no case and returns null, so callers
            // must check the result.
            return rayTracingApproach;
        }
    }
}
