/*
 * A templated content control that acts as an in-page window. It shows and hides itself by
 * switching its own Visibility, and a Closing handler can veto hiding. It forwards title bar
 * presses as DragStarted and settings clicks as SettingClick, and it moves between the Normal and
 * MouseOver visual states as the pointer enters and leaves. OnApplyTemplate calls Show, which
 * looks up the titleBar, btnClose and btnSettings template parts, wires their handlers and copies
 * the tooltip strings onto the buttons. Close detaches those handlers, so visual states and button
 * events work only between a Show and the next Close. Nothing here moves the window; a DragStarted
 * listener has to do that.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using BelmeLia.Silverlight.Controls;

namespace BelmeLia.Wpf.Controls
{
    /// <summary>
    /// These attributes let a template supply storyboards for the CommonStates group, which
    /// ChangeVisualState then enters by name.
    /// </summary>
    [TemplateVisualState(GroupName = StatesGroup_CommonStates, Name = States_Normal)]
    [TemplateVisualState(GroupName = StatesGroup_CommonStates, Name = States_MouseOver)]
    [TemplateVisualState(GroupName = StatesGroup_CommonStates, Name = States_MouseDown)]

    public class FloatingWindow : ContentControl
    {

        /// <summary>
        /// Every property in this block is registered with null metadata, so each starts at its
        /// type's default: a zero CornerRadius, null strings, images and style, and
        /// Visibility.Visible for the two button visibility properties.
        /// </summary>
        public  static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(FloatingWindow), null);

        public static readonly DependencyProperty TitleBarTextProperty =
            DependencyProperty.Register("TitleBarText", typeof(string), typeof(FloatingWindow), null);

        public static readonly DependencyProperty TitleBarIconProperty =
            DependencyProperty.Register("TitleBarIcon", typeof(ImageSource), typeof(FloatingWindow), null);
        public static readonly DependencyProperty ContentBorderStyleProperty =
            DependencyProperty.Register("ContentBorderStyle", typeof(Style), typeof(FloatingWindow), null);

        public static readonly DependencyProperty ShowSettingsButtonProperty =
            DependencyProperty.Register("ShowSettingsButton", typeof(Visibility), typeof(FloatingWindow), null);

        public static readonly DependencyProperty ShowCloseButtonProperty =
            DependencyProperty.Register("ShowCloseButton", typeof(Visibility), typeof(FloatingWindow), null);

        public static readonly DependencyProperty CloseButtonToolTipProperty =
            DependencyProperty.Register("CloseButtonToolTip", typeof(string), typeof(FloatingWindow), null);

        public static readonly DependencyProperty SettingsButtonToolTipProperty =
            DependencyProperty.Register("SettingsButtonToolTip", typeof(string), typeof(FloatingWindow), null);

        public static readonly DependencyProperty SettingsButtonNormalImageProperty =
            DependencyProperty.Register("SettingsButtonNormalImage", typeof(ImageSource), typeof(FloatingWindow), null);

        public static readonly DependencyProperty SettingsButtonMouseOverImageProperty =
            DependencyProperty.Register("SettingsButtonMouseOverImage", typeof(ImageSource), typeof(FloatingWindow), null);

        public static readonly DependencyProperty CloseButtonNormalImageProperty =
            DependencyProperty.Register("CloseButtonNormalImage", typeof(ImageSource), typeof(FloatingWindow), null);

        public static readonly DependencyProperty CloseButtonMouseOverImageProperty =
            DependencyProperty.Register("CloseButtonMouseOverImage", typeof(ImageSource), typeof(FloatingWindow), null);

        /// <summary>
        /// Raised by Close before hiding; a handler that sets Cancel keeps the window open and its
        /// handlers attached.
        /// </summary>
        public event EventHandler<CancelEventArgs> Closing;
        /// <summary>
        /// Raised on a left button press on the titleBar part with the original mouse arguments, so
        /// a listener can start moving the window.
        /// </summary>
        public event EventHandler<MouseButtonEventArgs> DragStarted;

        /// <summary>
        /// Starts with an empty handler so _btnSettings_Click can raise it without a null check.
        /// </summary>
        public event EventHandler SettingClick = delegate { };

        public const string StatesGroup_CommonStates = "CommonStates";
        public const string States_Normal = "Normal";
        public const string States_MouseOver = "MouseOver";
        public const string States_MouseDown = "MouseDown";

        private TextBlock _titleBar;
        private ImageButton _btnClose;
        private ImageButton _btnSettings;
        /// <summary>
        /// Set by Show and cleared by Close; it does not follow Visibility when that is changed
        /// from outside.
        /// </summary>
        private bool _isWindowOpen;
        private bool _showShadow;
        /// <summary>
        /// The state that ChangeVisualState moves to; the mouse handlers set it just before each
        /// call.
        /// </summary>
        public string visualState = States_Normal;
        private bool _draggable = true;

        public bool ShowShadow
        {
            get
            {
                return _showShadow;
            }
        }
        public bool IsWindowOpen
        {
            get
            {
                return _isWindowOpen;
            }
        }

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public bool Draggable
        {
            get { return _draggable; }
            set { _draggable = value; }
        }

        public string TitleBarText
        {
            get { return (string)GetValue(TitleBarTextProperty); }
            set { SetValue(TitleBarTextProperty, value); }
        }

        public ImageSource TitleBarIcon
        {
            get { return (ImageSource)GetValue(TitleBarIconProperty); }
            set { SetValue(TitleBarIconProperty, value); }
        }

        public ImageSource SettingsButtonNormalImage
        {
            get { return (ImageSource)GetValue(SettingsButtonNormalImageProperty); }
            set { SetValue(SettingsButtonNormalImageProperty, value); }
        }

        public ImageSource SettingsButtonMouseOverImage
        {
            get { return (ImageSource)GetValue(SettingsButtonMouseOverImageProperty); }
            set { SetValue(SettingsButtonMouseOverImageProperty, value); }
        }

        public ImageSource CloseButtonNormalImage
        {
            get { return (ImageSource)GetValue(CloseButtonNormalImageProperty); }
            set { SetValue(CloseButtonNormalImageProperty, value); }
        }

        public ImageSource CloseButtonMouseOverImage
        {
            get { return (ImageSource)GetValue(CloseButtonMouseOverImageProperty); }
            set { SetValue(CloseButtonMouseOverImageProperty, value); }
        }

        public Style ContentBorderStyle
        {
            get { return (Style)GetValue(ContentBorderStyleProperty); }
            set { SetValue(ContentBorderStyleProperty, value); }
        }

        public Visibility ShowSettingsButton
        {
            get { return (Visibility)GetValue(ShowSettingsButtonProperty); }
            set { SetValue(ShowSettingsButtonProperty, value); }
        }

        public Visibility ShowCloseButton
        {
            get { return (Visibility)GetValue(ShowCloseButtonProperty); }
            set { SetValue(ShowCloseButtonProperty, value); }
        }

        public string CloseButtonToolTip
        {
            get { return (string)GetValue(CloseButtonToolTipProperty); }
            set { SetValue(CloseButtonToolTipProperty, value); }
        }

        public string SettingsButtonToolTip
        {
            get { return (string)GetValue(SettingsButtonToolTipProperty); }
            set { SetValue(SettingsButtonToolTipProperty, value); }
        }

        /// <summary>
        /// Points the default style lookup at this type, so its own theme template applies instead
        /// of ContentControl's.
        /// </summary>
        public FloatingWindow()
        {
            this.DefaultStyleKey = typeof(FloatingWindow);
        }

        /// <summary>
        /// Runs inside Show right after UnsubscribeToEvents. It fetches the template parts afresh,
        /// so a reapplied template binds to its new parts. A part that is missing or of another
        /// type is left null and gets no handler.
        /// </summary>
        private void SubscribeToEvents()
        {
            MouseEnter += new MouseEventHandler(control_MouseEnter);
            MouseLeave += new MouseEventHandler(control_MouseLeave);

            _titleBar = GetTemplateChild("titleBar") as TextBlock;
            if (_titleBar != null)
            {
                _titleBar.MouseLeftButtonDown += titleBar_MouseLeftButtonDown;
            }
            
            _btnClose = GetTemplateChild("btnClose") as ImageButton;
            if (_btnClose != null)
            {
                _btnClose.Click += btnClose_Click;
            }

            _btnSettings = GetTemplateChild("btnSettings") as ImageButton;
            if (_btnSettings != null)
            {
                _btnSettings.Click += _btnSettings_Click;
            }
        }

        /// <summary>
        /// Removes handlers from the parts fetched by the last SubscribeToEvents. New delegate
        /// instances still detach, because delegates compare equal by target and method, and
        /// removing a handler that was never added does nothing.
        /// </summary>
        private void UnsubscribeToEvents()
        {
            this.MouseEnter -= new MouseEventHandler(control_MouseEnter);
            this.MouseLeave -= new MouseEventHandler(control_MouseLeave);
            
            if (_titleBar != null)
            {
                _titleBar.MouseLeftButtonDown -= titleBar_MouseLeftButtonDown;
            }

            if (_btnClose != null)
            {
                _btnClose.Click -= btnClose_Click;
            }

            if (_btnSettings != null)
            {
                _btnSettings.Click -= _btnSettings_Click;
            }
        }

        /// <summary>
        /// Pointer entry and exit make the only state changes in this class, passing the target
        /// through the visualState field.
        /// </summary>
        private void control_MouseEnter(object sender, MouseEventArgs e)
        {
            visualState = States_MouseOver;
            ChangeVisualState();
        }

        private void control_MouseLeave(object sender, MouseEventArgs e)
        {
            visualState = States_Normal;
            ChangeVisualState();
        }
        
        private void titleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (DragStarted != null)
                DragStarted(this, e);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void _btnSettings_Click(object sender, RoutedEventArgs e)
        {
            SettingClick(this, e);
        }

        private void btnClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Closing listeners are asked first; with none attached the window closes without asking.
        /// After closing, mouse-over states and the close and settings buttons stop responding
        /// until Show runs again.
        /// </summary>
        public void Close()
        {
            if (Closing != null)
            {
                var args = new System.ComponentModel.CancelEventArgs();
                Closing(this, args);
                // A cancelled close leaves _isWindowOpen, the handlers and Visibility unchanged.
                if (args.Cancel)
                    return;
                _isWindowOpen = false;
                UnsubscribeToEvents();
                this.Visibility = Visibility.Collapsed;
            }
            else
            {
                _isWindowOpen = false;
                UnsubscribeToEvents();
                this.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Unsubscribing before subscribing keeps handlers from being attached twice when Show runs
        /// on a window that is already open, for example once from OnApplyTemplate and again from
        /// calling code.
        /// </summary>
        public void Show()
        {
            _isWindowOpen = true;
            UnsubscribeToEvents();
            SubscribeToEvents();
            this.Visibility = Visibility.Visible;

            // Tooltips are copied only here, so later changes to CloseButtonToolTip or
            // SettingsButtonToolTip reach the buttons at the next Show. A null tooltip leaves any
            // existing one in place.
            if (_btnClose != null && CloseButtonToolTip != null)
                ToolTipService.SetToolTip(_btnClose, CloseButtonToolTip.ToString());

            if (_btnSettings != null && SettingsButtonToolTip != null)
                ToolTipService.SetToolTip(_btnSettings, SettingsButtonToolTip.ToString());
        }

        /// <summary>
        /// Each template application opens the window, so it becomes visible even if Close ran
        /// before the template loaded.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();            
            Show();
        }

        /// <summary>
        /// Skipped while disabled, so a disabled window stays in the state it last entered. Passing
        /// true animates the transition.
        /// </summary>
        public virtual void ChangeVisualState()
        {
            if (IsEnabled)
            {
                VisualStateManager.GoToState(this, visualState, true);
            }
        }
    }
}
