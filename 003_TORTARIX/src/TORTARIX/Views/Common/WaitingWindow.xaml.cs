/*
 * A shared user control that shows the wait cursor while work is under way and the arrow cursor
 * when it ends, tracking which one is showing in IsClosed. Callers reach it through Instance and
 * call ShowChildWindow or CloseChildWindow. Those methods invoke private delegate fields that the
 * constructor filled through the event accessors. The show handler acts only when IsClosed is
 * true, and both close handlers act only when it is false, so repeated calls in the same direction
 * do nothing. Every step catches its exceptions and logs them instead of throwing.
 */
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
		/// <summary>
		/// Lock object that guards the first creation of _instance inside Instance.
		/// </summary>
		private static object _syncRoot = new object();
		private const string NameSpace = "TORTARIX.Views.Common";
		private const string ClassName = "WaitingWindow";
		/// <summary>
		/// Backing delegates for the events below. They start null and receive their handlers only
		/// when the constructor subscribes them.
		/// </summary>
		private WaitingWindowdelegate _showWindowHandler;
		private WaitingWindowdelegate _closeWindowHandler;
		private ShowWindowAndFocusdelegate _closeAndFocusHandler;
		/// <summary>
		/// Volatile, so the unlocked first null check in Instance reads a reference that another
		/// thread has fully published.
		/// </summary>
		private static volatile WaitingWindow _instance;
		/// <summary>
		/// Subscribes without a lock. It reads the current list, builds the combined list, and
		/// stores it only if the field still holds what was read; otherwise it retries with the
		/// newer list, so concurrent subscriptions are not lost.
		/// </summary>
		public event WaitingWindowdelegate ShowWindowEvent
		{
			add
			{
				WaitingWindowdelegate currentHandler = this._showWindowHandler;
				WaitingWindowdelegate previousHandler;
				do
				{
					previousHandler = currentHandler;
					WaitingWindowdelegate newHandler = (WaitingWindowdelegate)Delegate.Combine(previousHandler, value);
					// CompareExchange returns the value that was in the field before the call.
					// When that value equals previousHandler, the swap happened and the loop ends.
					currentHandler = Interlocked.CompareExchange<WaitingWindowdelegate>(ref this._showWindowHandler, newHandler, previousHandler);
				}
				while (currentHandler != previousHandler);
			}
			remove
			{
				WaitingWindowdelegate currentHandler = this._showWindowHandler;
				WaitingWindowdelegate previousHandler;
				do
				{
					previousHandler = currentHandler;
					// Delegate.Remove drops the last matching entry and returns the list unchanged
					// if value is absent. Removing the only handler leaves null.
					WaitingWindowdelegate newHandler = (WaitingWindowdelegate)Delegate.Remove(previousHandler, value);
					currentHandler = Interlocked.CompareExchange<WaitingWindowdelegate>(ref this._showWindowHandler, newHandler, previousHandler);
				}
				while (currentHandler != previousHandler);
			}
		}

		/// <summary>
		/// Same lock-free add/remove pattern as ShowWindowEvent, applied to _closeWindowHandler.
		/// </summary>
		public event WaitingWindowdelegate CloseWindowEvent
		{
			add
			{
				WaitingWindowdelegate currentHandler = this._closeWindowHandler;
				WaitingWindowdelegate previousHandler;
				do
				{
					previousHandler = currentHandler;
					WaitingWindowdelegate newHandler = (WaitingWindowdelegate)Delegate.Combine(previousHandler, value);
					currentHandler = Interlocked.CompareExchange<WaitingWindowdelegate>(ref this._closeWindowHandler, newHandler, previousHandler);
				}
				while (currentHandler != previousHandler);
			}
			remove
			{
				WaitingWindowdelegate currentHandler = this._closeWindowHandler;
				WaitingWindowdelegate previousHandler;
				do
				{
					previousHandler = currentHandler;
					WaitingWindowdelegate newHandler = (WaitingWindowdelegate)Delegate.Remove(previousHandler, value);
					currentHandler = Interlocked.CompareExchange<WaitingWindowdelegate>(ref this._closeWindowHandler, newHandler, previousHandler);
				}
				while (currentHandler != previousHandler);
			}
		}

		/// <summary>
		/// Same pattern for the delegate that receives the control to focus after closing.
		/// </summary>
		public event ShowWindowAndFocusdelegate CloseAndFocusEvent
		{
			add
			{
				ShowWindowAndFocusdelegate currentHandler = this._closeAndFocusHandler;
				ShowWindowAndFocusdelegate previousHandler;
				do
				{
					previousHandler = currentHandler;
					ShowWindowAndFocusdelegate newHandler = (ShowWindowAndFocusdelegate)Delegate.Combine(previousHandler, value);
					currentHandler = Interlocked.CompareExchange<ShowWindowAndFocusdelegate>(ref this._closeAndFocusHandler, newHandler, previousHandler);
				}
				while (currentHandler != previousHandler);
			}
			remove
			{
				ShowWindowAndFocusdelegate currentHandler = this._closeAndFocusHandler;
				ShowWindowAndFocusdelegate previousHandler;
				do
				{
					previousHandler = currentHandler;
					ShowWindowAndFocusdelegate newHandler = (ShowWindowAndFocusdelegate)Delegate.Remove(previousHandler, value);
					currentHandler = Interlocked.CompareExchange<ShowWindowAndFocusdelegate>(ref this._closeAndFocusHandler, newHandler, previousHandler);
				}
				while (currentHandler != previousHandler);
			}
		}

		/// <summary>
		/// Same pattern for _windowClosedHandler. Outside subscribers learn through this event that
		/// the wait cursor was removed.
		/// </summary>
		public event WaitingWindowdelegate WindowClosedEvent
		{
			add
			{
				WaitingWindowdelegate currentHandler = this._windowClosedHandler;
				WaitingWindowdelegate previousHandler;
				do
				{
					previousHandler = currentHandler;
					WaitingWindowdelegate newHandler = (WaitingWindowdelegate)Delegate.Combine(previousHandler, value);
					currentHandler = Interlocked.CompareExchange<WaitingWindowdelegate>(ref this._windowClosedHandler, newHandler, previousHandler);
				}
				while (currentHandler != previousHandler);
			}
			remove
			{
				WaitingWindowdelegate currentHandler = this._windowClosedHandler;
				WaitingWindowdelegate previousHandler;
				do
				{
					previousHandler = currentHandler;
					WaitingWindowdelegate newHandler = (WaitingWindowdelegate)Delegate.Remove(previousHandler, value);
					currentHandler = Interlocked.CompareExchange<WaitingWindowdelegate>(ref this._windowClosedHandler, newHandler, previousHandler);
				}
				while (currentHandler != previousHandler);
			}
		}

		/// <summary>
		/// Double-checked creation. The outer check skips the lock once the instance exists. The
		/// inner check stops two threads that race on first access from both constructing it.
		/// </summary>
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
						// Passing lockTaken by ref lets the finally block call Exit only when
						// Enter actually acquired the lock.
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

		/// <summary>
		/// True while the arrow cursor is in place. The show and close handlers test it to decide
		/// whether to act.
		/// </summary>
		public bool IsClosed
		{
			get;
			set;
		}

		/// <summary>
		/// Starts as a no-op so the close handlers can invoke it without a null check when nobody
		/// has subscribed.
		/// </summary>
		private WaitingWindowdelegate _windowClosedHandler = new WaitingWindowdelegate(() =>
	    {
	        return;
	    });


        public WaitingWindow()
		{
			string methodName = "TransparentWindow";
			try
			{
				// Set before InitializeComponent so the first ShowChildWindow finds the control
				// closed and switches to the wait cursor.
				this.IsClosed = true;
				this.InitializeComponent();
				// The right-click handler marks the event handled, so handlers further along the
				// route ignore right clicks on this control.
				this.MouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.WaitingWindow_MouseRightButtonDown);
				this.ShowWindowEvent += new WaitingWindowdelegate(this.WaitingWindow_ShowWindow);
				this.CloseWindowEvent += new WaitingWindowdelegate(this.WaitingWindow_CloseWindow);
				this.CloseAndFocusEvent += new ShowWindowAndFocusdelegate(this.WaitingWindow_CloseAndFocusEvent);
			}
			catch (Exception ex)
			{
				Logger.Instance.AddLog(LogCategory.Exception, "TORTARIX.Views.Common", "WaitingWindow", methodName, "", ex);
			}
		}
		private void WaitingWindow_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			e.Handled = true;
		}
		public void ShowChildWindow()
		{
			string methodName = "ShowChildWindow";
			try
			{
				// Invokes the handler stored on the shared Instance, not on this object. If it is
				// null because the constructor failed before subscribing, the resulting exception
				// is logged.
				WaitingWindow.Instance._showWindowHandler();
			}
			catch (Exception ex)
			{
				Logger.Instance.AddLog(LogCategory.Exception, "TORTARIX.Views.Common", "WaitingWindow", methodName, "", ex);
			}
		}
		public void CloseChildWindow()
		{
			string methodName = "CloseChildWindow";
			try
			{
				WaitingWindow.Instance._closeWindowHandler();
			}
			catch (Exception ex)
			{
				Logger.Instance.AddLog(LogCategory.Exception, "TORTARIX.Views.Common", "WaitingWindow", methodName, "", ex);
			}
		}
		public void CloseChildWindow(System.Windows.Controls.Control controlToFocus)
		{
			string methodName = "CloseChildWindow";
			try
			{
				WaitingWindow.Instance._closeAndFocusHandler(controlToFocus);
			}
			catch (Exception ex)
			{
				Logger.Instance.AddLog(LogCategory.Exception, "TORTARIX.Views.Common", "WaitingWindow", methodName, "", ex);
			}
		}
		/// <summary>
		/// The order of steps is arrow cursor, then notify subscribers, then mark closed. If a
		/// WindowClosedEvent subscriber throws, IsClosed stays false and a later close runs again.
		/// </summary>
		private void WaitingWindow_CloseWindow()
		{
			string methodName = "WaitingWindow_CloseWindow";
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
				Logger.Instance.AddLog(LogCategory.Exception, "TORTARIX.Views.Common", "WaitingWindow", methodName, "", ex);
			}
		}
		/// <summary>
		/// Focuses the control only when this call actually closed the wait state and the control
		/// is non-null. A call while already closed changes no focus.
		/// </summary>
		private void WaitingWindow_CloseAndFocusEvent(System.Windows.Controls.Control controlToFocus)
		{
			string methodName = "WaitingWindow_CloseWindow";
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
				Logger.Instance.AddLog(LogCategory.Exception, "TORTARIX.Views.Common", "WaitingWindow", methodName, "", ex);
			}
		}
		/// <summary>
		/// Example: Show sets Wait and IsClosed to false; a second Show does nothing; Close
		/// restores Arrow and sets IsClosed to true; a second Close does nothing.
		/// </summary>
		private void WaitingWindow_ShowWindow()
		{
			string methodName = "WaitingWindow_ShowWindow";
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
				Logger.Instance.AddLog(LogCategory.Exception, "TORTARIX.Views.Common", "WaitingWindow", methodName, "", ex);
			}
		}

        public enum Opeartion
        {
            Started,
            Completed
        }
	}
}
