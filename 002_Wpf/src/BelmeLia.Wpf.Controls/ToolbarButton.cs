/*
 * A button that swaps its template image between NormalImage, DisableImage and MouseOverImage and
 * can act as a toggle. When IsPressedButton is true, each click flips Pressed. SetOpacity shows
 * the PressedRect part at opacity 1 only while both flags are true and sets it to 0 otherwise.
 * OnApplyTemplate looks up both template parts, and each image or opacity update is skipped while
 * its part is missing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BelmeLia.Wpf.Controls
{
    public class ToolbarButton : Button
    {
        /// <summary>
        /// The change callbacks refresh the image even when these properties are set through XAML,
        /// bindings or SetValue, all of which skip the CLR setters.
        /// </summary>
        public static readonly DependencyProperty DisableImageProperty =
            DependencyProperty.Register("DisableImage", typeof(ImageSource), typeof(ToolbarButton), new PropertyMetadata(null, (d, e) => ((ToolbarButton)d).SetToolBarButtonImage()));
       
        public static readonly DependencyProperty NormalImageProperty =
            DependencyProperty.Register("NormalImage", typeof(ImageSource), typeof(ToolbarButton), new PropertyMetadata(null, (d, e) => ((ToolbarButton)d).SetToolBarButtonImage()));
        
        public static readonly DependencyProperty MouseOverImageProperty =
            DependencyProperty.Register("MouseOverImage", typeof(ImageSource), typeof(ToolbarButton), null);

        /// <summary>
        /// Pressed and IsPressedButton have no change callback. Only their CLR setters, clicks and
        /// OnApplyTemplate refresh the pressed rectangle, so a value set by binding or SetValue
        /// shows at the next of those.
        /// </summary>
        public static readonly DependencyProperty PressedProperty =
            DependencyProperty.Register("Pressed", typeof(bool), typeof(ToolbarButton), new PropertyMetadata(false));

        public static readonly DependencyProperty IsPressedButtonProperty =
            DependencyProperty.Register("IsPressedButton", typeof(bool), typeof(ToolbarButton), new PropertyMetadata(false));

        private DependencyObject _pressedRectangle;
        private Image _image;

        public ImageSource NormalImage
        {
            get { return (ImageSource)GetValue(NormalImageProperty); }
            set { SetValue(NormalImageProperty, value); SetToolBarButtonImage(); }
        }

        public ImageSource DisableImage
        {
            get { return (ImageSource)GetValue(DisableImageProperty); }
            set { SetValue(DisableImageProperty, value); SetToolBarButtonImage(); }
        }

        public ImageSource MouseOverImage
        {
            get { return (ImageSource)GetValue(MouseOverImageProperty); }
            set { SetValue(MouseOverImageProperty, value); }
        }

        public bool Pressed
        {
            get { return (bool)GetValue(PressedProperty); }
            set { SetValue(PressedProperty, value); SetOpacity(); }
        }

        public bool IsPressedButton
        {
            get { return (bool)GetValue(IsPressedButtonProperty); }
            set { SetValue(IsPressedButtonProperty, value); SetOpacity(); }
        }

        /// <summary>
        /// Cleared during OnClick so the Pressed setter's own SetOpacity call does nothing; the
        /// rectangle is then updated once, after the new state is settled.
        /// </summary>
        private bool _applyPressedOpacity = true;

        public ToolbarButton()
        {
            this.DefaultStyleKey = typeof(ToolbarButton);
            IsEnabledChanged += ToolbarButton_IsEnabledChanged;
        }

        void ToolbarButton_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SetToolBarButtonImage();
        }

        /// <summary>
        /// Example: with IsPressedButton true and Pressed false, a click sets Pressed to true and
        /// the rectangle opacity to 1, and the next click sets them back to false and 0. With
        /// IsPressedButton false, every click forces Pressed to false. Pressed changes before
        /// base.OnClick, so Click handlers see the new value.
        /// </summary>
        protected override void OnClick()
        {
            _applyPressedOpacity = false;

            if (IsPressedButton)
            {
                if (Pressed)
                {
                    Pressed = false;
                }
                else
                {
                    Pressed = true;
                }
            }
            else
            {
                Pressed = false;
            }

            _applyPressedOpacity = true;
            SetOpacity();

            base.OnClick();
        }

        /// <summary>
        /// Without a MouseOverImage the current image stays.
        /// </summary>
        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            if (_image != null && MouseOverImage != null)
            {
                _image.Source = MouseOverImage;
            }

            base.OnMouseEnter(e);
        }

        /// <summary>
        /// Leaving always falls back to the normal or disabled image, undoing any mouse-over image.
        /// </summary>
        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            SetToolBarButtonImage();

            base.OnMouseLeave(e);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The cast throws if a ToolbarButtonImage part exists but is not an Image; a missing
            // part gives null.
            _image = (Image)GetTemplateChild("ToolbarButtonImage");
            _pressedRectangle = GetTemplateChild("PressedRect");
            SetToolBarButtonImage();
            SetOpacity();
        }

        private void SetToolBarButtonImage()
        {
            if (_image != null)
            {
                _image.Source =  IsEnabled ? NormalImage : DisableImage;
            }

        }

        private void SetOpacity()
        {
            if (_applyPressedOpacity && _pressedRectangle != null)
            {
                if (IsPressedButton && Pressed)
                {
                    _pressedRectangle.SetValue(UIElement.OpacityProperty, 1.0);
                    return;
                }

                _pressedRectangle.SetValue(UIElement.OpacityProperty, 0.0);
            }
        }

    }
}
