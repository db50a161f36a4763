/*
 * Supplies the About window's version texts and its close command. It reads product and catalogue
 * versions from the metadata repository singleton and acts on the application's main window.
 * Creating it calls the main window's menuLeftMouseClicked, and closing it shuts the main window's
 * AboutUsWindow. Both steps therefore rely on the main window being a MainWindow that holds that
 * window.
 */
using System;
using TORTARIX.Command;
using TORTARIX.Repository;
using TORTARIX.Resources;

namespace TORTARIX.ViewModels
{
    class AboutUsViewModel : ViewModelBase
    {
        private RelayCommand _closeCommand;

        /// <summary>
        /// Creating the view model runs the main window's menuLeftMouseClicked at once.
        /// </summary>
        public AboutUsViewModel()
        {
            (System.Windows.Application.Current.MainWindow as MainWindow).menuLeftMouseClicked();
        }

        public System.Windows.Input.ICommand CloseCommand
        {
            get
            {
                if (this._closeCommand == null)
                {
                    // The command is built once, on first read, and can always execute.
                    this._closeCommand = new RelayCommand((param) => this.Close(), (param) => true);
                }

                return this._closeCommand;
            }
        }

        #region Properties

        public String ProductVersion
        {
            get
            {
                String productVersionString = AppResource.AboutVersionTextBlock.ToString();
                // The resource format receives five arguments in this order: product name, major
                // version, minor version, build type and build type count.
                return String.Format(productVersionString, MetadataRepository.Instance.ProductInfo.ProductName, MetadataRepository.Instance.ProductInfo.MajorVersion, MetadataRepository.Instance.ProductInfo.MinorVersion, MetadataRepository.Instance.ProductInfo.BuildType, MetadataRepository.Instance.ProductInfo.BuildTypeCount);
            }
        }

        public String ProductDatabaseVersion
        {
            get
            {
                String productVersionString = AppResource.AboutDBVersionTextBlock.ToString();

                // Prefers the loaded database bundle's version; when the bundle has none, falls
                // back to the XML version recorded in the product info.
                if (MetadataRepository.Instance.DBBundle.HasVersion)
                    return String.Format(productVersionString, MetadataRepository.Instance.DBBundle.MajorVersion, MetadataRepository.Instance.DBBundle.MinorVersion, MetadataRepository.Instance.DBBundle.RevisionNo);

                return String.Format(productVersionString, MetadataRepository.Instance.ProductInfo.XmlMajorVersion, MetadataRepository.Instance.ProductInfo.XmlMinorVersion, MetadataRepository.Instance.ProductInfo.XmlRevisionNumber);
            }
        }

        #endregion

        private void Close()
        {
            (System.Windows.Application.Current.MainWindow as MainWindow).AboutUsWindow.Close();
        }
    }
}
