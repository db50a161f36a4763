/*
 * Exposes product metadata from the MetadataRepository singleton to the startup screen, along with
 * two commands. One command closes only the startup window that the main window holds. The other
 * closes the main window itself. The text properties read the repository on every get and cache
 * nothing, while each command is built on first access and then reused.
 */
using System;
using System.Windows;
using System.Windows.Input;
using TORTARIX.Command;
using TORTARIX.Repository;
using TORTARIX.ViewModels;

namespace BelmeLia.TORTARIX.ViewModels
{
    class StartupScreenViewModel : ViewModelBase
    {
        #region Private Members

        RelayCommand _closeCommand;
        RelayCommand _exitCommand;

        #endregion Private Members

        #region UI Properties
                
        public String CompanyNameTextBlockText
        {
            get
            {
                return MetadataRepository.Instance.ProductInfo.CompanyName;
            }
        }

        public String ProductNameTextBlockText
        {
            get
            {
                return MetadataRepository.Instance.ProductInfo.ProductName;
            }
        }

        public String VersionTextBlockText
        {
            get
            {
                // The resource text serves as the composite format string, with the major version
                // passed as argument 0 and the minor version as argument 1.
                return string.Format(global::TORTARIX.Resources.AppResource.StartupScreenVersionTextBlock.ToString(), MetadataRepository.Instance.ProductInfo.MajorVersion, MetadataRepository.Instance.ProductInfo.MinorVersion);
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                // Built once on first get; the can-execute predicate always returns true, so the
                // command stays enabled.
                if (_closeCommand == null) _closeCommand = new RelayCommand(param => Close(), param => true);
                return _closeCommand;
            }
        }

        public ICommand ExitCommand
        {
            get
            {
                if (_exitCommand == null) _exitCommand = new RelayCommand(param => Exit(), param => true);
                return _exitCommand;
            }
        }
        #endregion

        #region Command Methods

        void Close()
        {
            // Requires the application's main window to be a TORTARIX.MainWindow; otherwise the
            // as-cast yields null and the next line throws.
            global::TORTARIX.MainWindow mainWindow = Application.Current.MainWindow as global::TORTARIX.MainWindow;
            mainWindow.StartupWindow.Close();
        }

        void Exit()
        {
            global::TORTARIX.MainWindow mainWindow = Application.Current.MainWindow as global::TORTARIX.MainWindow;
            mainWindow.Close();
        }
        #endregion
    }
}
