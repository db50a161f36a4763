/*
 * Gives any element an attached Focus flag for XAML; turning it on moves keyboard focus to the
 * element, at once if it is already loaded, otherwise as soon as it loads.
 */
using System.Windows;
using System.Windows.Controls;

namespace TORTARIX.Helpers
{
    /// <summary>
    /// class to add the AttachedProperty to the element for initial focus.
    /// </summary>
    public static class InitialFocusBehavior
    {
        public static readonly DependencyProperty FocusProperty =
            DependencyProperty.RegisterAttached("Focus", typeof(bool), typeof(InitialFocusBehavior), new UIPropertyMetadata(false, OnElementFocused));

        public static bool GetFocus(DependencyObject element)
        {
            return (bool)element.GetValue(FocusProperty);
        }

        public static void SetFocus(DependencyObject element, bool value)
        {
            element.SetValue(FocusProperty, value);
        }

        private static void OnElementFocused(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            var element = depObj as FrameworkElement;
            // Only a change to true acts: clearing the flag, or setting it on something that is
            // not a FrameworkElement, does nothing.
            if (element == null || !(bool)e.NewValue)
                return;

            if (element.IsLoaded)
            {
                element.Focus();
                return;
            }

            // Declared before the lambda so the lambda can unsubscribe itself, making focus a
            // one-time step even if the element loads again later.
            RoutedEventHandler onLoaded = null;
            onLoaded = (sender, args) =>
            {
                element.Loaded -= onLoaded;
                element.Focus();
            };
            element.Loaded += onLoaded;
        }
    }
}
