namespace BelmeLia.Wpf.Controls
{
    /// <summary>
    /// Raised by <see cref="GPSDMS"/> when the user changes its value.
    /// </summary>
    public delegate void ValueChangeDelegate();
}
