/*
 * Extends Button so that BackgroundImage switches between NormalImage and MouseOverImage as the
 * pointer enters, leaves or clicks, and Foreground follows EnabledForeground or DisabledForeground
 * as IsEnabled changes. BackgroundImage is the one value that all these handlers write.
 * OnApplyTemplate sets the starting image and brush, and the IsEnabledChanged handler wired in the
 * constructor keeps them in step afterward. Each step is skipped when the property it tests is
 * null, so unset properties leave the styled values alone.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace BelmeLia.Wpf.Controls
{
    public class ImageTextButton : Button
    {
        public static readonly DependencyProperty NormalImageProperty =
            DependencyProperty.Register("NormalImage", typeof(ImageSource), typeof(ImageTextButton), null);

        public ImageSource NormalImage
        {
            get { return (ImageSource)GetValue(NormalImageProperty); }
            set { SetValue(NormalImageProperty, value); }
        }

        public static readonly DependencyProperty MouseOverImageProperty =
            DependencyProperty.Register("MouseOverImage", typeof(ImageSource), typeof(ImageTextButton), null);

        public ImageSource MouseOverImage
        {
            get { return (ImageSource)GetValue(MouseOverImageProperty); }
            set { SetValue(MouseOverImageProperty, value); }
        }

        public static readonly DependencyProperty BackgroundImageProperty =
            DependencyProperty.Register("BackgroundImage", typeof(ImageSource), typeof(ImageTextButton), null);

        public ImageSource BackgroundImage
        {
            get { return (ImageSource)GetValue(BackgroundImageProperty); }
            set { SetValue(BackgroundImageProperty, value); }
        }

        #region Method
        public ImageTextButton()
            : base()
        {
            this.DefaultStyleKey = typeof(ImageTextButton);
            this.IsEnabledChanged += new DependencyPropertyChangedEventHandler(ImageTextButton_IsEnabledChanged);
        }

        void ImageTextButton_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Brush switching runs only when DisabledForeground is set. If EnabledForeground is
            // unset, re-enabling clears the local Foreground so that the style or inherited brush
            // returns. For example, with only a gray DisabledForeground, disabling shows gray and
            // enabling again restores the default text brush instead of setting Foreground to
            // null.
            if (DisabledForeground != null)
            {
                if (this.IsEnabled && EnabledForeground == null)
                    this.ClearValue(ForegroundProperty);
                else
                    this.Foreground = (this.IsEnabled) ? EnabledForeground : DisabledForeground;
            }

            // Any change of enabled state drops a showing hover image back to NormalImage.
            if (MouseOverImage != null)
                BackgroundImage = NormalImage;
        }
        
        protected override void OnClick()
        {
            // The hover image is set before base.OnClick, so it is showing while Click handlers
            // run.
            if (MouseOverImage != null)
                BackgroundImage = MouseOverImage;

            base.OnClick();
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            if (MouseOverImage != null)
                BackgroundImage = MouseOverImage;

            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // Without a NormalImage, the last image, such as the hover one, stays after the
            // pointer leaves.
            if (NormalImage != null)
                BackgroundImage = NormalImage;

            base.OnMouseLeave(e);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (NormalImage != null)
                BackgroundImage = NormalImage;

            // An enabled button with no EnabledForeground keeps its styled Foreground. Otherwise
            // the brush for the current state is set, matching what the IsEnabledChanged handler
            // does later.
            if (DisabledForeground != null && (EnabledForeground != null || !this.IsEnabled))
            {
                this.Foreground = (this.IsEnabled) ? EnabledForeground : DisabledForeground;
            }
        }
        #endregion

        #region Member
        public static readonly DependencyProperty DisabledForegroundProperty =
            DependencyProperty.Register("DisabledForeground", typeof(Brush), typeof(ImageTextButton), null);

        public Brush DisabledForeground
        {
            get { return (Brush)GetValue(DisabledForegroundProperty); }
            set { SetValue(DisabledForegroundProperty, value); }
        }

        public static readonly DependencyProperty EnabledForegroundProperty =
           DependencyProperty.Register("EnabledForeground", typeof(Brush), typeof(ImageTextButton), null);

        public Brush EnabledForeground
        {
            get { return (Brush)GetValue(EnabledForegroundProperty); }
            set { SetValue(EnabledForegroundProperty, value); }
        }
        #endregion
    }
}
