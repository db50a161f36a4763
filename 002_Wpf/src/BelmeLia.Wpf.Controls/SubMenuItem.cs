/*
 * A menu item that builds its own Image as its icon and shows NormalImage while enabled and
 * DisabledImage while disabled. OnApplyTemplate creates the image; afterwards both the
 * IsEnabledChanged handler and the hiding IsEnabled setter swap its source. Changes to
 * NormalImage, DisabledImage or ImageStyle made after the template is applied appear only when it
 * is applied again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BelmeLia.Wpf.Controls
{
    public class SubMenuItem : MenuItem
    {
        public static readonly DependencyProperty ImageStyleProperty =
            DependencyProperty.Register("ImageStyle", typeof(System.Windows.Style), typeof(SubMenuItem), null);

        public static readonly DependencyProperty DisabledImageProperty =
            DependencyProperty.Register("DisabledImage", typeof(ImageSource), typeof(SubMenuItem), null);

        public static readonly DependencyProperty NormalImageProperty =
            DependencyProperty.Register("NormalImage", typeof(ImageSource), typeof(SubMenuItem), null);
        private Image _image;

        public ImageSource DisabledImage
        {
            get { return (ImageSource)GetValue(DisabledImageProperty); }
            set { SetValue(DisabledImageProperty, value); }
        }

        public ImageSource NormalImage
        {
            get { return (ImageSource)GetValue(NormalImageProperty); }
            set { SetValue(NormalImageProperty, value); }
        }

        public System.Windows.Style ImageStyle
        {
            get { return (System.Windows.Style)GetValue(ImageStyleProperty); }
            set { SetValue(ImageStyleProperty, value); }
        }

        public SubMenuItem()
            : base()
        {
            // Handles enabling changes that bypass the new IsEnabled, such as a disabled parent or
            // code using a MenuItem reference.
            IsEnabledChanged += (sender, e) => { if (_image != null) _image.Source = base.IsEnabled ? NormalImage : DisabledImage; };
        }


        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Each template application makes a new Image, which replaces the previous Icon.
            _image = new Image();
            _image.Source = this.IsEnabled ? NormalImage : DisabledImage;
            _image.Style = ImageStyle;
            base.Icon = _image;
        }

        /// <summary>
        /// This hides the base property rather than overriding it, so only calls typed as
        /// SubMenuItem reach this setter. In every other case the IsEnabledChanged handler still
        /// updates the image.
        /// </summary>
        public new bool IsEnabled
        {
            get
            {
                return base.IsEnabled;
            }
            set
            {
                base.IsEnabled = value;
                if (_image != null)
                    _image.Source = value ? NormalImage : DisabledImage;
            }
        }
    }
}
