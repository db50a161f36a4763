using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace BelmeLia.Wpf.Controls
{
    /// <summary>
    /// A button that shows an image, and another one while the mouse is over it.
    /// </summary>
    public class ImageButton : Button
    {
        public static readonly DependencyProperty NormalImageProperty =
            DependencyProperty.Register("NormalImage", typeof(ImageSource), typeof(ImageButton), null);

        public static readonly DependencyProperty MouseOverImageProperty =
            DependencyProperty.Register("MouseOverImage", typeof(ImageSource), typeof(ImageButton), null);

        public static readonly DependencyProperty ImageProperty =
            DependencyProperty.Register("Image", typeof(ImageSource), typeof(ImageButton), null);

        public ImageButton()
        {
            this.DefaultStyleKey = typeof(ImageButton);
        }

        /// <summary>
        /// Gets or sets the image shown normally.
        /// </summary>
        public ImageSource NormalImage
        {
            get { return (ImageSource)GetValue(NormalImageProperty); }
            set { SetValue(NormalImageProperty, value); }
        }

        /// <summary>
        /// Gets or sets the image shown while the mouse is over the button.
        /// </summary>
        public ImageSource MouseOverImage
        {
            get { return (ImageSource)GetValue(MouseOverImageProperty); }
            set { SetValue(MouseOverImageProperty, value); }
        }

        /// <summary>
        /// Gets the image the template shows now.
        /// </summary>
        public ImageSource Image
        {
            get { return (ImageSource)GetValue(ImageProperty); }
            private set { SetValue(ImageProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Image = NormalImage;
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            if (MouseOverImage != null)
                Image = MouseOverImage;

            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            Image = NormalImage;
            base.OnMouseLeave(e);
        }
    }
}
