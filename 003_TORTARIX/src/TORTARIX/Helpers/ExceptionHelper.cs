using System;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using TORTARIX.LogManager;
using TORTARIX.Repository;
using TORTARIX.Resources;

namespace TORTARIX.Helpers
{
    /// <summary>
    /// Logs the exceptions nothing else handled and tells the user before the program ends.
    /// </summary>
    public class ExceptionHelper
    {
        #region Methods

        /// <summary>
        /// Handles the exceptions of the UI thread and of every other thread.
        /// </summary>
        public void RegisterExceptionHandlers()
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            Application.Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
        }

        /// <summary>
        /// Points the logger at the program's folder in the user's application data.
        /// </summary>
        public void InitLogger()
        {
            Logger.Instance.LogFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), TORTARIX.Properties.Settings.Default.USER_APP_DATA_FOLDER);
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Report(e.ExceptionObject as Exception);
        }

        private void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            e.Handled = true;
            Report(e.Exception);
        }

        private void Report(Exception ex)
        {
            if (ex != null)
            {
                Logger.Instance.Log(ex);
            }

            AppRepository.Instance.ShutDownApplication(AppRepository.ApplicationClosingType.AppForceClosing, AppResource.UnhandledExceptionMessage);
        }

        #endregion
    }
}
