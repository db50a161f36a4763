// Stand-in for Xceed.Wpf.Toolkit.ColorPicker (Extended.Wpf.Toolkit), which no registry here serves:
// a drop-down of the named colours that holds the one selected.
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Lets a user choose a colour from a list.
    /// </summary>
    public class ColorPicker : ComboBox
    {
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(Color), typeof(ColorPicker),
                                        new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorChanged));

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorPicker"/> class with the named colours.
        /// </summary>
        public ColorPicker()
        {
            foreach (Color color in typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static).Select(p => (Color)p.GetValue(null, null)).Distinct())
            {
                Items.Add(color);
            }

            SelectedItem = SelectedColor;
        }

        /// <summary>
        /// Gets or sets the colour chosen.
        /// </summary>
        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedItem is Color)
            {
                SelectedColor = (Color)SelectedItem;
            }
        }

        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorPicker picker = (ColorPicker)d;
            Color color = (Color)e.NewValue;
            if (!picker.Items.Contains(color))
            {
                picker.Items.Add(color);
            }

            picker.SelectedItem = color;
        }
    }
}
