/*
 * Defines a templated control whose default style is looked up by its own type, exposing two image
 * properties and a header text for that template to bind. When the template is applied, a non-null
 * HeaderMenuItemImage is copied into ImageContent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BelmeLia.Wpf.Controls
{
    public class HeaderMenuItem : Control
    {
        public static readonly DependencyProperty HeaderMenuItemImageProperty =
            DependencyProperty.Register("HeaderMenuItemImage", typeof(ImageSource), typeof(HeaderMenuItem), null);

        public ImageSource HeaderMenuItemImage
        {
            get { return (ImageSource)GetValue(HeaderMenuItemImageProperty); }
            set { SetValue(HeaderMenuItemImageProperty, value); }
        }

        public static readonly DependencyProperty ImageContentProperty =
            DependencyProperty.Register("ImageContent", typeof(ImageSource), typeof(HeaderMenuItem), null);

        public ImageSource ImageContent
        {
            get { return (ImageSource)GetValue(ImageContentProperty); }
            set { SetValue(ImageContentProperty, value); }
        }

        public static readonly DependencyProperty HeaderTextProperty =
            DependencyProperty.Register("HeaderText", typeof(string), typeof(HeaderMenuItem), null);

        public string HeaderText
        {
            get { return (string)GetValue(HeaderTextProperty); }
            set { SetValue(HeaderTextProperty, value); }
        }

        #region Method
        public HeaderMenuItem():base()
        {
            // Points the style lookup at this type so that a theme style keyed by HeaderMenuItem
            // provides the template.
            this.DefaultStyleKey = typeof(HeaderMenuItem);
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // This class copies the image only here, so a later change to HeaderMenuItemImage is
            // not pushed into ImageContent. SetCurrentValue then gives HeaderText its own value
            // again without removing a binding on it.
            if (HeaderMenuItemImage != null)
            {
                ImageContent = HeaderMenuItemImage;
                SetCurrentValue(HeaderTextProperty, HeaderText);
            }
        }
        #endregion
    }
}
