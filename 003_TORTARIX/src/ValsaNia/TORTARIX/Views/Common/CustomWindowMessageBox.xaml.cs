using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using TORTARIX.Resources;

namespace TORTARIX.Views.Common
{
    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public class CustomWindowMessageBox : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.TextBlock MessageTextBlock;
        internal System.Windows.Controls.Button YesButton;
        internal System.Windows.Controls.Button NoButton;
        internal System.Windows.Controls.Button CancelButton;
        private bool _contentLoaded;

        public System.Windows.MessageBoxResult MessageDialogResult
        {
            get;
            set;
        }

        public System.Action ActionFunction
        {
            get;
            set;
        }

        public CustomWindowMessageBox()
        {
            this.InitializeComponent();
        }

        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/TORTARIX;component/views/common/customwindowmessagebox.xaml", System.UriKind.Relative));
        }

        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.LayoutRoot = (Grid)target;
                    return;
                case 2:
                    this.MessageTextBlock = (TextBlock)target;
                    return;
                case 3:
                    this.YesButton = (Button)target;
                    return;
                case 4:
                    this.NoButton = (Button)target;
                    return;
                case 5:
                    this.CancelButton = (Button)target;
                    return;
                default:
                    this._contentLoaded = true;
                    return;
            }
        }
    }
}
