/*
 * Code-behind for a grid settings user control; the constructor only loads the layout defined in
 * the XAML through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using TORTARIX.LogManager;
using TORTARIX.Repository;
using TORTARIX.Models;
using TORTARIX.Core;
using Xceed.Wpf.Toolkit;

namespace TORTARIX.Views.Map
{
    /// <summary>
    /// Interaction logic for GridSettingsWindow.xaml
    /// </summary>
    public partial class GridSettingsWindow : UserControl
    {
        public GridSettingsWindow()
        {
            InitializeComponent();          
        }
    }
}
