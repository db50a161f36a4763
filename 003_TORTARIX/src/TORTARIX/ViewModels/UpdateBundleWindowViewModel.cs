using System;
using System.IO;
using System.Windows.Input;
using Microsoft.Win32;
using TORTARIX.Command;
using TORTARIX.Helpers;
using TORTARIX.Models;
using TORTARIX.Repository;
using TORTARIX.Resources;

namespace TORTARIX.ViewModels
{
    /// <summary>
    /// The view model of Help > Update database: checks a chosen database bundle, puts it where the
    /// bundle is read and reads the catalogue again.
    /// </summary>
    public class UpdateBundleWindowViewModel : ViewModelBase
    {
        #region Constants

        public const string BundlePathPropName = "BundlePath";

        #endregion

        #region Fields

        private string _bundlePath;
        private RelayCommand _browseCommand;
        private RelayCommand _updateCommand;
        private RelayCommand _cancelCommand;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the path of the bundle file chosen.
        /// </summary>
        public string BundlePath
        {
            get
            {
                return _bundlePath;
            }
            set
            {
                if (_bundlePath != value)
                {
                    _bundlePath = value;
                    NotifyPropertyChanged(BundlePathPropName);
                }
            }
        }

        /// <summary>
        /// Gets the command that lets the user choose the bundle file.
        /// </summary>
        public ICommand BrowseCommand
        {
            get
            {
                if (_browseCommand == null)
                {
                    _browseCommand = new RelayCommand(param => Browse(), param => true);
                }

                return _browseCommand;
            }
        }

        /// <summary>
        /// Gets the command that checks the chosen bundle and, when it is good, takes it into use.
        /// </summary>
        public ICommand UpdateCommand
        {
            get
            {
                if (_updateCommand == null)
                {
                    _updateCommand = new RelayCommand(param => Update(), param => true);
                }

                return _updateCommand;
            }
        }

        /// <summary>
        /// Gets the command that closes the window.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new RelayCommand(param => Close(), param => true);
                }

                return _cancelCommand;
            }
        }

        #endregion

        #region Methods

        private void Browse()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() == true)
            {
                BundlePath = openFileDialog.FileName;
            }
        }

        private void Update()
        {
            if (!File.Exists(BundlePath))
            {
                CommonHelper.ShowMessage(AppResource.DatabaseBundleInvalidErrorMessage);
                return;
            }

            bool wasBundleRead = MetadataRepository.Instance.DBBundle.IsBundleRead;
            string errorMessage = CheckBundle();
            if (errorMessage == null)
            {
                try
                {
                    Directory.CreateDirectory(AppRepository.Instance.DataFolderPath);
                    File.Copy(BundlePath, Path.Combine(AppRepository.Instance.DataFolderPath, ConsoleConstants.TORTARIX_BUNDLE_DATABASE), true);
                }
                catch (Exception)
                {
                    errorMessage = AppResource.UnableToSaveDatabaseBundleFileReadErrorMessage;
                }
            }

            // The check reads the file's images into the repository: the catalogue is read again from the
            // bundle in place, or, while the data files stay in use, the file's images are dropped.
            if (errorMessage == null || wasBundleRead)
            {
                MetadataRepository.Instance.Initialize();
            }
            else
            {
                MetadataRepository.Instance.ImageDataDictionary.Clear();
            }

            if (errorMessage != null)
            {
                CommonHelper.ShowMessage(errorMessage);
                return;
            }

            CommonHelper.ShowMessage(AppResource.UpdateSuccessMessage);
            Close();
        }

        /// <summary>
        /// Checks the chosen file as a bundle newer than the catalogue in use: checksum, version, decryption
        /// and the catalogue it holds (read apart from the catalogue in use).
        /// </summary>
        /// <returns>The message for a file that fails, or null for a good one.</returns>
        private string CheckBundle()
        {
            FileStream bundleStream;
            try
            {
                bundleStream = File.OpenRead(BundlePath);
            }
            catch (Exception)
            {
                return AppResource.UnkownDatabaseBundleFileReadErrorFileLockMessage;
            }

            byte result;
            try
            {
                MetadataRepository.Instance.DBBundle.XmlDocument = null;
                result = ConfigurationHelper.ReadConfigurationFile(bundleStream);
                if (result == ConfigurationHelper.FILE_OPEN_SUCCESS && (MetadataRepository.Instance.DBBundle.XmlDocument == null ||
                    new XmlValidationModel().ValidateConfigurationFilesWithBundle(MetadataRepository.Instance.DBBundle.XmlDocument) != XmlValidationModel.BUNDLE_READ_SUCCEED))
                {
                    result = ConfigurationHelper.INVALID_XML_FILES;
                }
            }
            catch (Exception)
            {
                result = ConfigurationHelper.UNKNOWN_ERROR;
            }
            finally
            {
                bundleStream.Close();
            }

            switch (result)
            {
                case ConfigurationHelper.FILE_OPEN_SUCCESS:
                    return null;
                case ConfigurationHelper.FILE_CURRUPT:
                    return AppResource.UpdatedBundleFileCurruptMessage;
                case ConfigurationHelper.INVALID_FILE:
                case ConfigurationHelper.INVALID_XML_FILES:
                    return AppResource.DatabaseBundleInvalidErrorMessage;
                case ConfigurationHelper.INVALID_BUNDLE_FILE:
                    return AppResource.UpdateFailedMessage;
                case ConfigurationHelper.INVALID_PRODUCT_VERSION:
                    return AppResource.UnsupportedProductVersion;
                default:
                    return AppResource.UnkownDatabaseBundleFileReadErrorMessage;
            }
        }

        private void Close()
        {
            (System.Windows.Application.Current.MainWindow as MainWindow).UpdateBundleWindow.Close();
        }

        #endregion
    }
}
