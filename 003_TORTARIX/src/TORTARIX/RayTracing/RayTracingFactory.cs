namespace TORTARIX.RayTracing
{
    /// <summary>
    /// RayTracingFactory is used to get a ray tracing approach
    /// The ray tracing approach is based on the main path calculation option which is selected by the user
    /// </summary>
    public abstract class RayTracingFactory
    {
        public abstract IRayTracing GetRayTracingApproach(string rayTracingCondition);
    }
}
