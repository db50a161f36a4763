using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using TORTARIX.Resources;

using TORTARIX.ViewModels;
using BelmeLia.Wpf.Controls;

namespace TORTARIX.Views.Map
{
    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public class BOMFormatSelectionView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.GroupBox FormatSelectionGroupBox;
        internal BelmeLia.Wpf.Controls.CustomTextBlock SelectFormatCustomTextBlock;
        internal System.Windows.Controls.ComboBox FormatSelectionComboBox;
        internal System.Windows.Controls.Button OkButton;
        internal System.Windows.Controls.Button CancelButton;
        private bool _contentLoaded;

        public BOMFormatSelectionView()
        {
            this.InitializeComponent();
        }

        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
                return;
            this._contentLoaded = true;
            System.Windows.Application.LoadComponent((object)this, new System.Uri("/TORTARIX;component/views/map/bomformatselectionview.xaml", System.UriKind.Relative));
        }

        [DebuggerNonUserCode]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.LayoutRoot = (System.Windows.Controls.Grid)target;
                    break;
                case 2:
                    this.FormatSelectionGroupBox = (System.Windows.Controls.GroupBox)target;
                    break;
                case 3:
                    this.SelectFormatCustomTextBlock = (BelmeLia.Wpf.Controls.CustomTextBlock)target;
                    break;
                case 4:
                    this.FormatSelectionComboBox = (System.Windows.Controls.ComboBox)target;
                    break;
                case 5:
                    this.OkButton = (System.Windows.Controls.Button)target;
                    break;
                case 6:
                    this.CancelButton = (System.Windows.Controls.Button)target;
                    break;
                default:
                    this._contentLoaded = true;
                    break;
            }
        }
    }
}
