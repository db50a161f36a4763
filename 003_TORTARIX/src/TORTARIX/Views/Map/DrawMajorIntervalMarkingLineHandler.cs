namespace TORTARIX.Views.Map
{
    /// <summary>
    /// Raised by <see cref="RulerControl"/> for each major mark it draws, with the mark's position in pixels along the ruler.
    /// </summary>
    public delegate void DrawMajorIntervalMarkingLineHandler(object sender, double intervalValue);
}
