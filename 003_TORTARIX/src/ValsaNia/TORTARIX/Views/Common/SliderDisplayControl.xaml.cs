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

namespace TORTARIX.Views.Common
{
    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public class SliderDisplayControl : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        internal System.Windows.Controls.TextBlock SliderValueTextBlock;
        private bool _contentLoaded;

        public SliderDisplayControl()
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/TORTARIX;component/views/common/sliderdisplaycontrol.xaml", System.UriKind.Relative));
        }

        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            if (connectionId == 1)
            {
                this.SliderValueTextBlock = (TextBlock)target;
                return;
            }
            this._contentLoaded = true;
        }
    }
}
