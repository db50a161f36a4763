using System;
using System.Windows;
using System.Windows.Controls;

namespace TORTARIX.Views.Common
{
    /// <summary>
    /// Interaction logic for CustomWindowMessageBox.xaml: a Yes/No/Cancel question shown inside the main window.
    /// </summary>
    public partial class CustomWindowMessageBox : UserControl
    {
        #region Properties

        /// <summary>
        /// Gets or sets the button the user chose.
        /// </summary>
        public MessageBoxResult MessageDialogResult
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the action to run once the message box is closed.
        /// </summary>
        public Action ActionFunction
        {
            get;
            set;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomWindowMessageBox"/> class.
        /// </summary>
        public CustomWindowMessageBox()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
