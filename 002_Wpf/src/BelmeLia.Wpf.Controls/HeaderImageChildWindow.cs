/*
 * A child window from the Xceed WPF Toolkit whose template shows a title image and title text
 * taken from TitleImageSource and TitleTextSource. Values reach the TitleImage and TitleTxt parts
 * by two routes. OnApplyTemplate copies the current values once the parts are found, and the
 * property-changed callbacks push later changes into parts that already exist. This way a property
 * set either before or after the template loads ends up displayed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BelmeLia.Wpf.Controls
{
    public class HeaderImageChildWindow : Xceed.Wpf.Toolkit.ChildWindow
    {
        private Image _customImage;
        private TextBlock _customTextBox;
        /// <summary>
        /// A null new value is ignored, so setting TitleTextSource to null leaves the previous text
        /// showing.
        /// </summary>
        public static void OnTitleTextChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var window = d as HeaderImageChildWindow;
            if (e.NewValue != null)
            {
                var newText = e.NewValue as string;
                if (newText != null && window._customTextBox != null)
                {
                    window._customTextBox.Text = newText;
                }
            }
        }

        public static void OnTitleIconChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var window = d as HeaderImageChildWindow;
            if (e.NewValue != null)
            {
                var newIconSource = e.NewValue as ImageSource;
                if (newIconSource != null && window._customImage != null)
                {
                    window._customImage.Source = newIconSource;
                }
            }
        }

        public static readonly DependencyProperty TitleTextSourceProperty =
            DependencyProperty.Register("TitleTextSource", typeof(string), typeof(HeaderImageChildWindow),
                                        new PropertyMetadata(string.Empty, OnTitleTextChange));
        public string TitleTextSource
        {
            get { return (string)GetValue(TitleTextSourceProperty); }
            set { SetValue(TitleTextSourceProperty, value); }
        }


        /// <summary>
        /// The default is one empty BitmapImage held by the metadata, so every instance that never
        /// sets its own image shares it.
        /// </summary>
        public static readonly DependencyProperty TitleImageSourceProperty =
            DependencyProperty.Register("TitleImageSource", typeof(ImageSource), typeof(HeaderImageChildWindow),
                                        new PropertyMetadata(new System.Windows.Media.Imaging.BitmapImage(), OnTitleIconChange));

        public ImageSource TitleImageSource
        {
            get { return (ImageSource)GetValue(TitleImageSourceProperty); }
            set { SetValue(TitleImageSourceProperty, value); }
        }

        public HeaderImageChildWindow()
        {
            this.DefaultStyleKey = typeof(HeaderImageChildWindow);
        }      

        /// <summary>
        /// The parts are read before base.OnApplyTemplate runs. A missing or differently typed part
        /// stays null, and the change callbacks then skip it.
        /// </summary>
        public override void OnApplyTemplate()
        {
            _customImage = GetTemplateChild("TitleImage") as Image;
            _customTextBox = GetTemplateChild("TitleTxt") as TextBlock;
            if (_customImage != null)
            {
                _customImage.Source = TitleImageSource;
            }

            if (_customTextBox != null)
            {
                _customTextBox.Text = TitleTextSource;
            }
            base.OnApplyTemplate();
        }
    }
}
