/*
 * Allows only one running copy of the application. If another process with the same name exists,
 * its main window is restored and brought forward, and this process is killed. Otherwise the
 * constructor registers exception handlers, starts logging, makes sure the per-user application
 * data folder exists, turns on debug logging and hooks Startup. On startup the handler sets the
 * data folder path, pre-initializes metadata, applies the saved language and initializes the
 * application repository. It then listens for resource data changes and refreshes the main
 * window's controls when they occur.
 */
using System;
using System.Windows;
using TORTARIX.LogManager;
using TORTARIX.Repository;
using System.Diagnostics;
using System.Runtime.InteropServices;
using TORTARIX.Helpers;
using TORTARIX.Core.ResourceManagement;
using System.IO;
using TORTARIX.Core;

namespace TORTARIX
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The _exception helper
        /// </summary>
        private ExceptionHelper _exceptionHelper;

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Win32 ShowWindow command value that restores a minimized window to its normal size and
        /// position.
        /// </summary>
        private const int SW_RESTORE = 9;

        public App()
        {
            bool alreadyStarted = false;

            Process currentProcess = Process.GetCurrentProcess();

            // Any other process with the same process name counts as an earlier copy, and only the
            // first one found is raised.
            foreach (Process process in Process.GetProcessesByName(currentProcess.ProcessName))
            {
                if (process.Id != currentProcess.Id)
                {
                    ShowWindow(process.MainWindowHandle, SW_RESTORE);
                    SetForegroundWindow(process.MainWindowHandle);
                    alreadyStarted = true;
                    break;
                }
            }

            if (alreadyStarted)
            {
                // Kill ends this process, so only the copy that was already running stays open.
                currentProcess.Kill();
            }

            _exceptionHelper = new ExceptionHelper();
            _exceptionHelper.RegisterExceptionHandlers();
            _exceptionHelper.InitLogger();

            CreateApplicationDataFolder();

            LogManager.Logger.Instance.IsDebugEnabled = true;

            this.Startup += new StartupEventHandler(App_Startup);
        }

        private void App_Startup(object sender, StartupEventArgs e)
        {
            Repository.AppRepository.Instance.DataFolderPath = string.Format("{0}\\{1}", Environment.GetFolderPath(Environment.SpecialFolder.Personal), ConsoleConstants.DATA_FOLDER);

            MetadataRepository.Instance.PreInit();

            ResourceManager.Language = TORTARIX.Properties.Settings.Default.Language;

            Repository.AppRepository.Instance.InitializeApplication();

            // Subscribed only after the repository is initialized, so data changes during setup
            // don't trigger a refresh.
            ResourceManager.ResourceProvider.DataChanged += ResourceProvider_DataChanged;
        }

        private void ResourceProvider_DataChanged(object sender, EventArgs e)
        {
            // The type check also fails when MainWindow is null or is some other window, so
            // controls are refreshed only once the main window exists.
            if (MainWindow is MainWindow)
            {
                ViewModels.MainWindowViewModel.Instance.SetControls();
            }
        }

        private void CreateApplicationDataFolder()
        {
            //Create appdata folder, if appdata folder does not exist
            string appDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), TORTARIX.Properties.Settings.Default.USER_APP_DATA_FOLDER);
            if (!Directory.Exists(appDataFolder))
            {
                Directory.CreateDirectory(appDataFolder);
            }
        }
    }
}
