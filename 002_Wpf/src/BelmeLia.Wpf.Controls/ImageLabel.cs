/*
 * Shows an image with a text label in a templated control, placing the text above, below, left or
 * right of the image inside a StackPanel. OnApplyTemplate looks up the named template parts and
 * hooks their events. It then replays the stored orientation and visibility settings, so values
 * set before the template existed take effect. ControlLoaded is raised when the image loads and
 * whenever the text block's size changes, letting listeners re-read layout values such as
 * GetImageCenter.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
namespace BelmeLia.Wpf.Controls {
    /// <summary>
    /// Imagen con texto
    /// </summary>
    public class ImageLabel : ContentControl {
        #region Eventos
            /// <summary>
            /// Evento cargado
            /// </summary>
            public event RoutedEventHandler ControlLoaded;
        #endregion
        #region Propiedades de dependencia
            /// <summary>
            /// Registered with null metadata, so there is no default value and no change callback.
            /// Setting these never touches the template parts directly, unlike the plain properties
            /// further down that push values into the parts themselves.
            /// </summary>
            public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(BitmapImage), typeof(ImageLabel), null);
            public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ImageLabel), null);
            public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(ImageLabel), null);
            /// <summary>
            /// These three fields are private, so the public wrapper properties below are the only
            /// way other code reaches their values.
            /// </summary>
            private static readonly DependencyProperty BorderBrushProperty = DependencyProperty.Register("BorderBrush", typeof(Brush), typeof(ImageLabel), null);
            private static readonly DependencyProperty BorderThicknessProperty = DependencyProperty.Register("BorderThickness", typeof(Thickness), typeof(ImageLabel), null);
            private static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register("Foreground", typeof(Brush), typeof(ImageLabel), null);
        #endregion
        /// <summary>
        /// Template parts found by OnApplyTemplate; they stay null until the template is applied,
        /// which is why the setters check for null before using them.
        /// </summary>
        private StackPanel _container;
        private Image _logoImage;
        private TextBlock _labelText;
        /// <summary>
        /// Plain fields rather than dependency properties, kept so OnApplyTemplate can re-run the
        /// setters once the parts exist.
        /// </summary>
        private TextOrientation _textOrientation;
        private SolidColorBrush _imageTextForeground;
        private bool _showImage = true;
        /// <summary>
        /// Defaults to false, so the text is collapsed until ShowText is set to true, while the
        /// image starts visible.
        /// </summary>
        private bool _showText;
        /// <summary>
        /// Orientacion del texto
        /// </summary>
        public TextOrientation TextOrientation {
            get { return _textOrientation; }
            set {
                // The value is stored even without a template, so it can be applied later when
                // OnApplyTemplate reassigns it.
                _textOrientation = value;
                // se limpian los elementos 
                if (_container == null) {
                    return;
                }
                // Clearing first lets each assignment rebuild the child order from scratch; a
                // value matching none of the four cases below leaves the container empty.
                _container.Children.Clear();

                // Se ubica la imagen en la parte superior con el texto si es veritcal
                if (_textOrientation == TextOrientation.Bottom) {
                    _container.Orientation = Orientation.Vertical;
                    _container.Children.Add(_logoImage);
                    if (_labelText != null) {
                        // The text block is skipped when the template has no part of that name, so
                        // only the image is shown.
                        _container.Children.Add(_labelText);
                    }
                }

                // Se ubica el texto en la parte superior de la imagen
                if (_textOrientation == TextOrientation.Top) {
                    _container.Orientation = Orientation.Vertical;
                    if (_labelText != null) {
                        _container.Children.Add(_labelText);
                    }
                    _container.Children.Add(_logoImage);
                }

                // Se ubica el texto a la izquierda de la imagen
                if (_textOrientation == TextOrientation.Left) {
                    _container.Orientation = Orientation.Horizontal;
                    if (_labelText != null) {
                        _container.Children.Add(_labelText);
                    }
                    _container.Children.Add(_logoImage);
                }

                // Se ubica el texto a la derecha de la imagen
                if (_textOrientation == TextOrientation.Right) {
                    _container.Orientation = Orientation.Horizontal;
                    _container.Children.Add(_logoImage);
                    if (_labelText != null) {
                        _container.Children.Add(_labelText);
                    }
                }
            }
        }
        /// <summary>
        /// Contenedor con la imagen y texto
        /// </summary>
        public StackPanel Container {
            get { return _container; }
            // Replacing the panel here is not followed by any relayout; the next TextOrientation
            // assignment rebuilds children in whatever panel is set.
            set { _container = value; }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public ImageLabel() {
            DefaultStyleKey = typeof(ImageLabel);
        }
        /// <summary>
        /// Color del texto
        /// </summary>
        public SolidColorBrush ImageTextForeground {
            get { return _imageTextForeground; }
            set {
                _imageTextForeground = value;
                if (_labelText != null) {
                    // Pushed into the part at once; before the template exists, OnApplyTemplate
                    // copies the stored brush instead.
                    _labelText.Foreground = ImageTextForeground;
                }
            }
        }
        /// <summary>
        /// Aplica la plantilla del control
        /// </summary>
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            // The as casts yield null when a named part is missing or of another type.
            _container = GetTemplateChild("Container") as StackPanel;
            _logoImage = GetTemplateChild("LogoImage") as Image;
            _labelText = GetTemplateChild("LabelText") as TextBlock;
            _labelText.Foreground = ImageTextForeground;
            _labelText.SizeChanged += _labelText_SizeChanged;
            _logoImage.Loaded += _logoImage_Loaded;
            // Assigning the stored values back runs each setter now that the parts exist, so
            // orientation, image visibility and text visibility set earlier are applied here.
            TextOrientation = _textOrientation;
            ShowImage = _showImage;
            ShowText = _showText;
        }

        private void _labelText_SizeChanged(object sender, SizeChangedEventArgs e) {
            // Because this fires on every size change of the text, listeners can receive
            // ControlLoaded many times, not just once.
            if (ControlLoaded != null)
                ControlLoaded(this, new RoutedEventArgs());

        }

        private void _logoImage_Loaded(object sender, RoutedEventArgs e) {
            // Raised when the image element's Loaded event fires, which may happen again if the
            // element is reloaded.
            if (ControlLoaded != null)
                ControlLoaded(this, new RoutedEventArgs());
        }
        /// <summary>
        /// Imagen que se visualiza
        /// </summary>
        public BitmapImage ImageSource {
            get { return (BitmapImage)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }
        /// <summary>
        /// Texto de la etiqueta imagen
        /// </summary>
        public string Text {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        /// <summary>
        /// Alineacion del texto en el control
        /// </summary>
        public TextAlignment TextAlignment {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }
        /// <summary>
        /// Color del Borde del contenedor
        /// </summary>
        public Brush BorderBrush {
            get { return (Brush)GetValue(BorderBrushProperty); }
            set { SetValue(BorderBrushProperty, value); }
        }
        /// <summary>
        /// Grosor del borde
        /// </summary>
        public Thickness BorderThickness {
            get { return (Thickness)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }
        /// <summary>
        /// Color de primer plano
        /// </summary>
        public Brush Foreground {
            get { return (Brush)GetValue(ForegroundProperty); }
            set { SetValue(ForegroundProperty, value); }
        }
        /// <summary>
        /// Propiedad que permite visualizar la imagen
        /// </summary>
        public bool ShowImage {
            get { return _showImage; }
            set {
                _showImage = value;
                if (_logoImage != null) {
                    // Collapsed rather than Hidden, so a hidden image takes no space and the text
                    // shifts into its place.
                    if (_showImage) _logoImage.Visibility = Visibility.Visible;
                    else _logoImage.Visibility = Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// Propiedad que permite visualizar el texto
        /// </summary>
        public bool ShowText {
            get { return _showText; }
            set {
                _showText = value;
                if (_labelText != null) {
                    // The brush is re-applied on each toggle, so the text keeps
                    // ImageTextForeground even if the template set another color.
                    _labelText.Foreground = ImageTextForeground;
                    if (_showText) _labelText.Visibility = Visibility.Visible;
                    else _labelText.Visibility = Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// Metodo para determinar el centro de la imagen
        /// </summary>
        public Point GetImageCenter() {
            // Returned unchanged when the template is not applied yet or the orientation is
            // anything other than Bottom.
            Point resul = new Point(0, 0);
            if (_container != null) {
                if (TextOrientation == TextOrientation.Bottom) {
                    // A null Text does not equal string.Empty, so with ShowText true it takes the
                    // label branch. Example: image 40x40 and label 100 wide with visible text
                    // gives (50, 20); with text hidden it gives (20, 20).
                    if (Text == string.Empty || !ShowText)
                        return new Point(_logoImage.ActualWidth / 2, _logoImage.ActualHeight / 2);
                    else
                        return new Point(_labelText.ActualWidth / 2, _logoImage.ActualHeight / 2);
                }else
                    return resul;
            } else
                return resul;
        }
    }
}
