namespace BelmeLia.Wpf.Controls
{
    /// <summary>
    /// Where the text of an <see cref="ImageLabel"/> stands beside its image.
    /// </summary>
    public enum TextOrientation
    {
        /// <summary>Text below the image.</summary>
        Bottom,

        /// <summary>Text above the image.</summary>
        Top,

        /// <summary>Text to the left of the image.</summary>
        Left,

        /// <summary>Text to the right of the image.</summary>
        Right
    }
}
