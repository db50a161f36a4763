using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using TORTARIX.Core.LogManagement;
using TORTARIX.Resources;

namespace TORTARIX.Views.Common
{
    /// <summary>
    /// Shows the wait cursor over the map while devices are moved.
    /// </summary>
    public sealed partial class WaitingWindow : System.Windows.Controls.UserControl
	{
		private static object _syncRoot = new object();
		private const string NameSpace = "TORTARIX.Views.Common";
		private const string ClassName = "WaitingWindow";
		private WaitingWindowdelegate _showWindowHandler;
		private WaitingWindowdelegate _closeWindowHandler;
		private ShowWindowAndFocusdelegate _closeAndFocusHandler;
		private static volatile WaitingWindow _instance;
		public event WaitingWindowdelegate ShowWindowEvent
		{
			add
			{
				WaitingWindowdelegate waitingWindowdelegate = this._showWindowHandler;
				WaitingWindowdelegate waitingWindowdelegate2;
				do
				{
					waitingWindowdelegate2 = waitingWindowdelegate;
					WaitingWindowdelegate value2 = (WaitingWindowdelegate)Delegate.Combine(waitingWindowdelegate2, value);
					waitingWindowdelegate = Interlocked.CompareExchange<WaitingWindowdelegate>(ref this._showWindowHandler, value2, waitingWindowdelegate2);
				}
				while (waitingWindowdelegate != waitingWindowdelegate2);
			}
			remove
			{
				WaitingWindowdelegate waitingWindowdelegate = this._showWindowHandler;
				WaitingWindowdelegate waitingWindowdelegate2;
				do
				{
					waitingWindowdelegate2 = waitingWindowdelegate;
					WaitingWindowdelegate value2 = (WaitingWindowdelegate)Delegate.Remove(waitingWindowdelegate2, value);
					waitingWindowdelegate = Interlocked.CompareExchange<WaitingWindowdelegate>(ref this._showWindowHandler, value2, waitingWindowdelegate2);
				}
				while (waitingWindowdelegate != waitingWindowdelegate2);
			}
		}

		public event WaitingWindowdelegate CloseWindowEvent
		{
			add
			{
				WaitingWindowdelegate waitingWindowdelegate = this._closeWindowHandler;
				WaitingWindowdelegate waitingWindowdelegate2;
				do
				{
					waitingWindowdelegate2 = waitingWindowdelegate;
					WaitingWindowdelegate value2 = (WaitingWindowdelegate)Delegate.Combine(waitingWindowdelegate2, value);
					waitingWindowdelegate = Interlocked.CompareExchange<WaitingWindowdelegate>(ref this._closeWindowHandler, value2, waitingWindowdelegate2);
				}
				while (waitingWindowdelegate != waitingWindowdelegate2);
			}
			remove
			{
				WaitingWindowdelegate waitingWindowdelegate = this._closeWindowHandler;
				WaitingWindowdelegate waitingWindowdelegate2;
				do
				{
					waitingWindowdelegate2 = waitingWindowdelegate;
					WaitingWindowdelegate value2 = (WaitingWindowdelegate)Delegate.Remove(waitingWindowdelegate2, value);
					waitingWindowdelegate = Interlocked.CompareExchange<WaitingWindowdelegate>(ref this._closeWindowHandler, value2, waitingWindowdelegate2);
				}
				while (waitingWindowdelegate != waitingWindowdelegate2);
			}
		}

		public event ShowWindowAndFocusdelegate CloseAndFocusEvent
		{
			add
			{
				ShowWindowAndFocusdelegate showWindowAndFocusdelegate = this._closeAndFocusHandler;
				ShowWindowAndFocusdelegate showWindowAndFocusdelegate2;
				do
				{
					showWindowAndFocusdelegate2 = showWindowAndFocusdelegate;
					ShowWindowAndFocusdelegate value2 = (ShowWindowAndFocusdelegate)Delegate.Combine(showWindowAndFocusdelegate2, value);
					showWindowAndFocusdelegate = Interlocked.CompareExchange<ShowWindowAndFocusdelegate>(ref this._closeAndFocusHandler, value2, showWindowAndFocusdelegate2);
				}
				while (showWindowAndFocusdelegate != showWindowAndFocusdelegate2);
			}
			remove
			{
				ShowWindowAndFocusdelegate showWindowAndFocusdelegate = this._closeAndFocusHandler;
				ShowWindowAndFocusdelegate showWindowAndFocusdelegate2;
				do
				{
					showWindowAndFocusdelegate2 = showWindowAndFocusdelegate;
					ShowWindowAndFocusdelegate value2 = (ShowWindowAndFocusdelegate)Delegate.Remove(showWindowAndFocusdelegate2, value);
					showWindowAndFocusdelegate = Interlocked.CompareExchange<ShowWindowAndFocusdelegate>(ref this._closeAndFocusHandler, value2, showWindowAndFocusdelegate2);
				}
				while (showWindowAndFocusdelegate != showWindowAndFocusdelegate2);
			}
		}

		public event WaitingWindowdelegate WindowClosedEvent
		{
			add
			{
				WaitingWindowdelegate waitingWindowdelegate = this._windowClosedHandler;
				WaitingWindowdelegate waitingWindowdelegate2;
				do
				{
					waitingWindowdelegate2 = waitingWindowdelegate;
					WaitingWindowdelegate value2 = (WaitingWindowdelegate)Delegate.Combine(waitingWindowdelegate2, value);
					waitingWindowdelegate = Interlocked.CompareExchange<WaitingWindowdelegate>(ref this._windowClosedHandler, value2, waitingWindowdelegate2);
				}
				while (waitingWindowdelegate != waitingWindowdelegate2);
			}
			remove
			{
				WaitingWindowdelegate waitingWindowdelegate = this._windowClosedHandler;
				WaitingWindowdelegate waitingWindowdelegate2;
				do
				{
					waitingWindowdelegate2 = waitingWindowdelegate;
					WaitingWindowdelegate value2 = (WaitingWindowdelegate)Delegate.Remove(waitingWindowdelegate2, value);
					waitingWindowdelegate = Interlocked.CompareExchange<WaitingWindowdelegate>(ref this._windowClosedHandler, value2, waitingWindowdelegate2);
				}
				while (waitingWindowdelegate != waitingWindowdelegate2);
			}
		}

		public static WaitingWindow Instance
		{
			get
			{
				if (WaitingWindow._instance == null)
				{
					object syncRoot = null;
					bool lockTaken = false;
					try
					{
						Monitor.Enter(syncRoot = WaitingWindow._syncRoot, ref lockTaken);
						if (WaitingWindow._instance == null)
						{
							WaitingWindow._instance = new WaitingWindow();
						}
					}
					finally
					{
						if (lockTaken)
						{
							Monitor.Exit(syncRoot);
						}
					}
				}
				return WaitingWindow._instance;
			}
		}

		public bool IsClosed
		{
			get;
			set;
		}

		private WaitingWindowdelegate _windowClosedHandler = new WaitingWindowdelegate(() =>
	    {
	        return;
	    });


        public WaitingWindow()
		{
			string text = "TransparentWindow";
			try
			{
				this.IsClosed = true;
				this.InitializeComponent();
				this.MouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.WaitingWindow_MouseRightButtonDown);
				this.ShowWindowEvent += new WaitingWindowdelegate(this.WaitingWindow_ShowWindow);
				this.CloseWindowEvent += new WaitingWindowdelegate(this.WaitingWindow_CloseWindow);
				this.CloseAndFocusEvent += new ShowWindowAndFocusdelegate(this.WaitingWindow_CloseAndFocusEvent);
			}
			catch (Exception ex)
			{
				Logger.Instance.AddLog(LogCategory.Exception, "TORTARIX.Views.Common", "WaitingWindow", text, "", ex);
			}
		}
		private void WaitingWindow_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			e.Handled = true;
		}
		public void ShowChildWindow()
		{
			string text = "ShowChildWindow";
			try
			{
				WaitingWindow.Instance._showWindowHandler();
			}
			catch (Exception ex)
			{
				Logger.Instance.AddLog(LogCategory.Exception, "TORTARIX.Views.Common", "WaitingWindow", text, "", ex);
			}
		}
		public void CloseChildWindow()
		{
			string text = "CloseChildWindow";
			try
			{
				WaitingWindow.Instance._closeWindowHandler();
			}
			catch (Exception ex)
			{
				Logger.Instance.AddLog(LogCategory.Exception, "TORTARIX.Views.Common", "WaitingWindow", text, "", ex);
			}
		}
		public void CloseChildWindow(System.Windows.Controls.Control controlToFocus)
		{
			string text = "CloseChildWindow";
			try
			{
				WaitingWindow.Instance._closeAndFocusHandler(controlToFocus);
			}
			catch (Exception ex)
			{
				Logger.Instance.AddLog(LogCategory.Exception, "TORTARIX.Views.Common", "WaitingWindow", text, "", ex);
			}
		}
		private void WaitingWindow_CloseWindow()
		{
			string text = "WaitingWindow_CloseWindow";
			try
			{
				if (!this.IsClosed)
				{
					WaitingWindow.Instance.Cursor = System.Windows.Input.Cursors.Arrow;
					WaitingWindow.Instance._windowClosedHandler();
					this.IsClosed = true;
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.AddLog(LogCategory.Exception, "TORTARIX.Views.Common", "WaitingWindow", text, "", ex);
			}
		}
		private void WaitingWindow_CloseAndFocusEvent(System.Windows.Controls.Control controlToFocus)
		{
			string text = "WaitingWindow_CloseWindow";
			try
			{
				if (!this.IsClosed)
				{
					WaitingWindow.Instance.Cursor = System.Windows.Input.Cursors.Arrow;
					WaitingWindow.Instance._windowClosedHandler();
					this.IsClosed = true;
					if (controlToFocus != null)
					{
						controlToFocus.Focus();
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.AddLog(LogCategory.Exception, "TORTARIX.Views.Common", "WaitingWindow", text, "", ex);
			}
		}
		private void WaitingWindow_ShowWindow()
		{
			string text = "WaitingWindow_ShowWindow";
			try
			{
				if (this.IsClosed)
				{
					WaitingWindow.Instance.Cursor = System.Windows.Input.Cursors.Wait;
					this.IsClosed = false;
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.AddLog(LogCategory.Exception, "TORTARIX.Views.Common", "WaitingWindow", text, "", ex);
			}
		}

        public enum Opeartion
        {
            Started,
            Completed
        }
	}
}
