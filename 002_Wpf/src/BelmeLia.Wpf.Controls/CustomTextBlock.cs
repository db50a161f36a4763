/*
 * Shows content in a templated Label named "CustomLabel" and colours that label with Foreground
 * while enabled or DisabledForeground while disabled. The brush is set when the template is
 * applied and again on each IsEnabled change, and both steps do nothing while DisabledForeground
 * is null.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BelmeLia.Wpf.Controls
{
    public class CustomTextBlock : ContentControl
    {
       
        public static readonly DependencyProperty DisabledForegroundProperty =
           DependencyProperty.Register("DisabledForeground", typeof(Brush), typeof(CustomTextBlock), null);


        /// <summary>
        /// Null until OnApplyTemplate runs, so the enabled handler skips until a template exists.
        /// </summary>
        private Label _customLabel;
        public CustomTextBlock()
        {
            this.DefaultStyleKey = typeof(CustomTextBlock);
            IsEnabledChanged += CustomTextBlock_IsEnabledChanged;
        }

        void CustomTextBlock_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DisabledForeground != null && _customLabel != null)
            {
                _customLabel.Foreground = (this.IsEnabled)? this.Foreground: DisabledForeground;
            }
        }

        public Brush DisabledForeground
        {
            get { return (Brush)GetValue(DisabledForegroundProperty); }
            set { SetValue(DisabledForegroundProperty, value); }
        }


        public override void OnApplyTemplate()
        {
            // The template needs a Label named CustomLabel; the cast throws for any other element
            // type.
            _customLabel = (Label)GetTemplateChild("CustomLabel");
            if (DisabledForeground != null)
            {
                _customLabel.Foreground = (this.IsEnabled) ? this.Foreground : DisabledForeground;
            }
                base.OnApplyTemplate();
        }

        /// <summary>
        /// Returns null before the template is applied.
        /// </summary>
        public Label GetLabel()
        {
            return _customLabel;
        }
    }
}
