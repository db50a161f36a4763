/*
 * Handles the startup screen's two choices. Designing a new plan swaps the startup window's
 * content for a NewPlanContainer; when that raises NewPlanComplete, the startup window closes and
 * the main menu is enabled. Opening an existing project is handed to the location map, and only on
 * success does the startup window close and startupOpenStatus fire.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BelmeLia.TORTARIX.ViewModels;
using TORTARIX.Repository;

namespace TORTARIX.Views
{
    public partial class StartupScreen : UserControl
    {
        public event StartupOpenStatus startupOpenStatus;

        public StartupScreen()
        {
            InitializeComponent();
            this.DataContext = new StartupScreenViewModel();
        }

        private void DesignNewButton_Click(object sender, RoutedEventArgs e)
        {
            NewPlan.NewPlanContainer newPlanContainer = new NewPlan.NewPlanContainer();
            newPlanContainer.NewPlanComplete += new EventHandler(this.NewPlanComplete);
            ((MainWindow)Application.Current.MainWindow).StartupWindow.Content = newPlanContainer;
        }

        private void NewPlanComplete(object sender, EventArgs e)
        {
            ((MainWindow)Application.Current.MainWindow).StartupWindow.Close();
            ViewModels.MainWindowViewModel mainWindowViewModel = Application.Current.MainWindow.DataContext as ViewModels.MainWindowViewModel;
            mainWindowViewModel.IsMenuEnable = true;
        }

        private void OpenExistingButton_Click(object sender, RoutedEventArgs e)
        {
            // On false the startup window stays open and no event is raised.
            Boolean open = ((MainWindow)Application.Current.MainWindow).LocationMapControl.OpenProjectWithReturnStatus();
            if (open)
            {
                ((MainWindow)Application.Current.MainWindow).StartupWindow.Close();
                // A subscriber is optional, so the event is raised only when one is attached.
                if (startupOpenStatus != null)
                {
                    startupOpenStatus();
                }
            }
        }
    }

}
