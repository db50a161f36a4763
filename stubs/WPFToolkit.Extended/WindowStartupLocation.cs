// Stand-in for Xceed.Wpf.Toolkit.WindowStartupLocation (Extended.Wpf.Toolkit), which no registry here serves.
namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Where a <see cref="ChildWindow"/> is placed when it is shown.
    /// </summary>
    public enum WindowStartupLocation
    {
        /// <summary>At its <see cref="ChildWindow.Left"/> and <see cref="ChildWindow.Top"/>.</summary>
        Manual,

        /// <summary>In the middle of its parent.</summary>
        Center
    }
}
