using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;

using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;



namespace BelmeLia.Wpf.Controls
{
    //TemplateVisualState decorator tells everyone who wants to use this control what are the visual states in the control template, and in which State group they are in.
    [TemplateVisualState(Name = GPSDMS.States_Disabled, GroupName = GPSDMS.StatesGroup_CommonStates)]
    [TemplateVisualState(Name = GPSDMS.States_Normal, GroupName = GPSDMS.StatesGroup_CommonStates)]


    public class GPSDMS : ContentControl
    {
        #region Statics

        public const string
      /// <summary>
      /// The name of the CommonStates group
      /// </summary>
      StatesGroup_CommonStates = "CommonStates",
      States_Disabled = "Disabled",
      States_Normal = "Normal";

        #endregion

        #region Fields

        private const string DEGREE_TEXT_BOX = "DegreeTextBox";
        private const string DEGREE_TEXT_BLOCK = "DegreeTextBlock";

        private const string MINUTE_TEXT_BOX = "MinuteTextBox";
        private const string MINUTE_TEXT_BLOCK = "MinuteTextBlock";

        private const string SECOND_TEXT_BOX = "SecondTextBox";
        private const string SECOND_TEXT_BLOCK = "SecondTextBlock";

        private TextBox _degreeTextBox;
        private TextBox _minuteTextBox;
        private TextBox _secondTextBox;
        private TextBlock _degreeTextBlock;
        private TextBlock _minuteTextBlock;
        private TextBlock _secondTextBlock;
        private Border _degreeTextBoxBorder;
        private Border _minuteTextBoxBorder;
        private Border _secondTextBoxBorder;
        private Border _degreeTextBlockBorder;
        private Border _minuteTextBlockBorder;
        private Border _secondTextBlockBorder;
        private Grid _grdContainer;
        private double _width;

        //types
        private InputType _inputType;
        private double _degreeValue;
        private double _degreeMaxValue;
        private int _minuteMaxValueForDegMinSecMode;
        private double _minuteMaxValueForDegMinMode;
        private double _secondMaxValue;
        private bool _isTextChanged;
        private bool _isControlsLoaded;
        private bool _isDegreeMinuteSecondPropChange;
        private bool _isDegreeMinuteSecondPropSet;
        private bool _isInitialvalue;

        //DegreeMinuteSecond Props
        private string DEGREE_TEXT_BOX_BORDER = "DegreeTextBoxBorder";
        private string DEGREE_TEXT_BLOCK_BORDER = "DegreeTextBlockBorder";
        private string MINUTE_TEXT_BOX_BORDER = "MinuteTextBoxBorder";
        private string MINUTE_TEXT_BLOCK_BORDER = "MinuteTextBlockBorder";
        private string SECOND_TEXT_BOX_BORDER = "SecondTextBoxBorder";
        private string SECOND_TEXT_BLOCK_BORDER = "SecondTextBlockBorder";
        private string GRD_CONTAINER = "grdContainer";
        private DegreeMinuteSecondProps degreeMinuteSecondProps = new DegreeMinuteSecondProps();

        private bool _isValueChangedEventRaise = true;
        private int _degreePrecision = 2;
        private int _minutePrecision = 2;
        private int _secondPrecision = 2;
        private string _degreeTextBoxPreviousText = string.Empty;
        private string _minuteTextBoxPreviousText = string.Empty;
        private string _secondTextBoxPreviousText = string.Empty;
        private bool? _isTextboxEventRegister;

        /// <summary>
        /// The visual state that the control is currently in
        /// </summary>
        public string visualState = States_Normal;

        #endregion

        public GPSDMS()
        {
            this.DefaultStyleKey = typeof(GPSDMS);
        }

        #region Dependency Properties

        public static readonly DependencyProperty BackgroundProperty =
           DependencyProperty.Register("Background", typeof(System.Windows.Media.Brush), typeof(GPSDMS), null);

        public static readonly DependencyProperty ForegroundProperty =
      DependencyProperty.Register("Foreground", typeof(System.Windows.Media.Brush), typeof(GPSDMS), null);

        public static readonly DependencyProperty IsTabStopProperty =
      DependencyProperty.Register("IsTabStop", typeof(bool), typeof(GPSDMS), null);

        public static readonly DependencyProperty ForegroundDegreeProperty =
            DependencyProperty.Register("ForegroundDegree", typeof(System.Windows.Media.Brush), typeof(GPSDMS), null);
        public static readonly DependencyProperty ForegroundMinuteProperty =
            DependencyProperty.Register("ForegroundMinute", typeof(System.Windows.Media.Brush), typeof(GPSDMS), null);
        public static readonly DependencyProperty ForegroundSecondProperty =
            DependencyProperty.Register("ForegroundSecond", typeof(System.Windows.Media.Brush), typeof(GPSDMS), null);

        public static readonly DependencyProperty DegreeProperty =
            DependencyProperty.Register("Degree", typeof(double), typeof(GPSDMS), null);
        public static readonly DependencyProperty MinuteProperty =
            DependencyProperty.Register("Minute", typeof(double), typeof(GPSDMS), null);
        public static readonly DependencyProperty SecondProperty =
            DependencyProperty.Register("Second", typeof(double), typeof(GPSDMS), null);

        public static readonly DependencyProperty HasErrorProperty =
        DependencyProperty.Register("HasError", typeof(bool), typeof(GPSDMS), null);

        public static readonly DependencyProperty ErrorProperty =
        DependencyProperty.Register("Error", typeof(string), typeof(GPSDMS), null);

        #endregion

        #region Events

        private event ValueChangeDelegate _onValueChange;


        public event ValueChangeDelegate OnValueChanged
        {
            add
            {
                if (_isTextboxEventRegister.HasValue)
                {
                    if (_isTextboxEventRegister == false && _isTextboxEventRegister.HasValue)
                    {
                        RegisterTextBoxEvent();
                        _isTextboxEventRegister = true;
                    }
                }
                _onValueChange += value;
            }

            remove
            {
                _onValueChange -= value;
                if (_isTextboxEventRegister.HasValue && _onValueChange == null)
                {
                    if (_isTextboxEventRegister == true && _isTextboxEventRegister.HasValue)
                    {
                        DeRegisterTextBoxEvent();
                        _isTextboxEventRegister = false;
                    }
                }
            }

        }

        #endregion

        #region Properties

        public System.Windows.Media.Brush Background
        {
            get { return (System.Windows.Media.Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        public System.Windows.Media.Brush ForeGround
        {
            get { return (System.Windows.Media.Brush)GetValue(ForegroundProperty); }
            set
            {
                SetValue(ForegroundProperty, value);
                SetValue(ForegroundDegreeProperty, value);
                SetValue(ForegroundMinuteProperty, value);
                SetValue(ForegroundSecondProperty, value);
            }
        }

        public bool IsTabStop
        {
            get { return (bool)GetValue(IsTabStopProperty); }
            set { SetValue(IsTabStopProperty, value); }
        }

        public System.Windows.Media.Brush ForegroundDegree
        {
            get { return (System.Windows.Media.Brush)GetValue(ForegroundDegreeProperty); }
            set { SetValue(ForegroundDegreeProperty, value); }
        }
        public System.Windows.Media.Brush ForegroundMinute
        {
            get { return (System.Windows.Media.Brush)GetValue(ForegroundMinuteProperty); }
            set { SetValue(ForegroundMinuteProperty, value); }
        }
        public System.Windows.Media.Brush ForegroundSecond
        {
            get { return (System.Windows.Media.Brush)GetValue(ForegroundSecondProperty); }
            set { SetValue(ForegroundSecondProperty, value); }
        }

        public bool HasError
        {
            get { return (bool)GetValue(HasErrorProperty); }
            set { SetValue(HasErrorProperty, value); }
        }

        public string Error
        {
            get { return (string)GetValue(ErrorProperty); }
            set { SetValue(ErrorProperty, value); }
        }

        public double DegreeMaxValue
        {
            get
            {
                return _degreeMaxValue;
            }
            set
            {
                _degreeMaxValue = value;
            }
        }

        public int MinuteMaxValueForDegMinSecMode
        {
            get
            {
                return _minuteMaxValueForDegMinSecMode;
            }
            set
            {
                _minuteMaxValueForDegMinSecMode = value;
            }
        }

        public double MinuteMaxValueForDegMinMode
        {
            get
            {
                return _minuteMaxValueForDegMinMode;
            }
            set
            {
                _minuteMaxValueForDegMinMode = value;
            }
        }

        public double SecondMaxValue
        {
            get
            {
                return _secondMaxValue;
            }
            set
            {
                _secondMaxValue = value;
            }
        }

        public int DegreePrecision
        {
            get
            {
                return _degreePrecision;
            }
            set
            {
                _degreePrecision = value;
            }
        }

        public int MinutePrecision
        {
            get
            {
                return _minutePrecision;
            }
            set
            {
                _minutePrecision = value;
            }
        }

        public int SeconPrecision
        {
            get
            {
                return _secondPrecision;
            }
            set
            {
                _secondPrecision = value;
            }
        }

        public bool IsValueChangedEventRaise
        {
            get
            {
                return _isValueChangedEventRaise;
            }
            set
            {
                if (value != _isValueChangedEventRaise)
                {
                    if (value)
                    {
                        RegisterTextBoxEvent();
                    }
                    else
                    {
                        DeRegisterTextBoxEvent();
                    }
                    _isValueChangedEventRaise = value;
                }
            }
        }

        public bool IsInitialValueEntered
        {
            get
            {
                return _isInitialvalue;
            }
            set
            {
                _isInitialvalue = value;
            }
        }

        public bool IsValueEntered
        {
            get
            {
                switch (_inputType)
                {
                    case InputType.DegreeDecimal:
                        {
                            if (_degreeTextBox == null)
                            {
                                return false;
                            }
                            if (_degreeTextBox.Text == string.Empty)
                            {
                                return false;
                            }
                        }
                        break;
                    case InputType.DegreeMinuteDecimal:
                        {
                            if (_degreeTextBox == null || _minuteTextBox == null)
                            {
                                return false;
                            }
                            if (_degreeTextBox.Text == string.Empty || _minuteTextBox.Text == string.Empty)
                            {
                                return false;
                            }
                        }
                        break;

                    case InputType.DegreeMinuteSecondDecimal:
                        {
                            if (_degreeTextBox == null || _minuteTextBox == null || _secondTextBox == null)
                            {
                                return false;
                            }
                            if (_degreeTextBox.Text == string.Empty || _minuteTextBox.Text == string.Empty || _secondTextBox.Text == string.Empty)
                            {
                                return false;
                            }
                        }
                        break;
                }
                return true;
            }
        }

        //As we are binding double at a time on the value.. except DegreeMode for all other mode the above Degree, Minute, Second had to separate property for binding.
        public double DegreeValue
        {
            get
            {
                _degreeValue = GPSDMSHelper.DegreeMininuteSecondConverter(_inputType, degreeMinuteSecondProps.Degree, degreeMinuteSecondProps.Minute, degreeMinuteSecondProps.Second);
                return _degreeValue;
            }
            set
            {
                _isDegreeMinuteSecondPropChange = true;
                _isDegreeMinuteSecondPropSet = true;
                Tuple<double, double, double> data = GPSDMSHelper.DegreeToDegreeMinuteSecond(value);
                degreeMinuteSecondProps.Degree = value;
                degreeMinuteSecondProps.Minute = GPSDMSHelper.DegreeToDegreeMinute(value).Item2;
                degreeMinuteSecondProps.Second = data.Item3;
            }
        }

        #endregion
        #region Events

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _degreeTextBox = this.GetTemplateChild(DEGREE_TEXT_BOX) as TextBox;
            _minuteTextBox = this.GetTemplateChild(MINUTE_TEXT_BOX) as TextBox;
            _secondTextBox = this.GetTemplateChild(SECOND_TEXT_BOX) as TextBox;
            _degreeTextBlock = this.GetTemplateChild(DEGREE_TEXT_BLOCK) as TextBlock;
            _minuteTextBlock = this.GetTemplateChild(MINUTE_TEXT_BLOCK) as TextBlock;
            _secondTextBlock = this.GetTemplateChild(SECOND_TEXT_BLOCK) as TextBlock;

            _degreeTextBoxBorder = this.GetTemplateChild(DEGREE_TEXT_BOX_BORDER) as Border;
            _minuteTextBoxBorder = this.GetTemplateChild(MINUTE_TEXT_BOX_BORDER) as Border;
            _secondTextBoxBorder = this.GetTemplateChild(SECOND_TEXT_BOX_BORDER) as Border;
            _degreeTextBlockBorder = this.GetTemplateChild(DEGREE_TEXT_BLOCK_BORDER) as Border;
            _minuteTextBlockBorder = this.GetTemplateChild(MINUTE_TEXT_BLOCK_BORDER) as Border;
            _secondTextBlockBorder = this.GetTemplateChild(SECOND_TEXT_BLOCK_BORDER) as Border;

            _grdContainer = this.GetTemplateChild(GRD_CONTAINER) as Grid;

            this.IsEnabledChanged -= GPSDMS_IsEnabledChanged;
            this.IsEnabledChanged += new DependencyPropertyChangedEventHandler(GPSDMS_IsEnabledChanged);
            GPSDMS_IsEnabledChanged(this, new DependencyPropertyChangedEventArgs());
            _isControlsLoaded = true;
            Render(_inputType, null);
            if (!_isDegreeMinuteSecondPropSet)
            {
                Clear(true);
            }
            RegisterTextBoxEvent();
            _isTextboxEventRegister = true;
        }

        /// <summary>
        /// All keys other than the numeric key.. should setSelectionHandled = true during keypress.
        /// Reason is.. if tap a textbox hold one key it may say.. call textchange only one time. we need this for  various calculation.
        /// </summary>
        /// <param name="sender">TextBox</param>
        /// <param name="e">KeyCode</param>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox txt = (TextBox)sender;
            if (txt.IsReadOnly)
            {
                return;
            }
            if (e.Key == Key.Tab)
            {
                return;
            }

            if (e.Key == Key.Left || e.Key == Key.Right)
            {
                LeftRightKeyNavigation(txt, e);
                return;
            }

            if (!IsNumericKeyPress(e) && !IsDecimalKeyPressed(e))
            {
                e.Handled = true;
                return;
            }

            //for eg we donot want shift + 2 is pressed(as it gons to inset logic) since it will add up special character insteadof 2
            if (IsNumericKeyPress(e) && Keyboard.Modifiers == ModifierKeys.Shift)
            {
                e.Handled = true; return;
            }

            bool isContainsDecimal = txt.Text.Contains(".");

            //do not allow multiple decimal earlier since its to TextBox_TextChanged we allowed anything
            //From TextBox_TextChanged we allow decimal separately. so that we can achieve whether precision valid which should happen only during TextChanged and not in any
            // keypress
            if (isContainsDecimal && IsDecimalKeyPressed(e))
            {
                e.Handled = true; return;
            }

            bool isPresentPrecisionValid = false;
            if (isContainsDecimal)
            {
                isPresentPrecisionValid = IsPrecisionValid(txt);
            }

            //if precision is not valid then showtextbox's previous value
            if (isContainsDecimal && !isPresentPrecisionValid)
            {
                e.Handled = true; return;
            }

            double newValue = GetTextBoxValue(txt, e);

            //if e is decimal handle it here already since we need to do some logic that doesnt fit below
            bool isHandled = HandleDegreeMinuteSecondDecimalKeyPressed(txt, e);
            if (isHandled)
            {
                return;
            }

            //for cases like minute field should be less than 60, second field should be less than 60 .. degree(valueMax) should fit for other control.
            //if data is not valid i.e minutes > 60 or second > 60 
            bool isNewValueDegMinSecValid = IsDegreeMinuteSecondMaxMinValueValid(txt.Name, newValue);
            if (!isNewValueDegMinSecValid)
            {
                e.Handled = true;
            }
        }
        #endregion
        /// <summary>
        /// Set previous Text
        /// We could also have handled the previous text while textchange .. but controlProps change would not be registered hence we had to have this logic here.
        /// </summary>
        /// <param name="sender">TextBox</param>
        /// <param name="e">TextChange Event</param>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox txt = (TextBox)sender;
            double value;
            bool isPrecisionValid = false;
            bool isTextValueAsDouble = double.TryParse(txt.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            //even with isTextValueAsDouble false we should allow that hence "or"
            if (isTextValueAsDouble || txt.Text != string.Empty)
            {
                bool isValueValidForPastingDecimal = true;
                bool isValueInRange = false;
                if (isTextValueAsDouble)
                {
                    isValueValidForPastingDecimal = IsPasteValueValidForDecimal(txt, value);
                }
                if (isTextValueAsDouble) { if (isValueValidForPastingDecimal) { isValueInRange = IsDegreeMinuteSecondMaxMinValueValid(txt.Name, value); } }
                if (isTextValueAsDouble) { if (isValueValidForPastingDecimal) { if (isValueInRange) { isPrecisionValid = IsPrecisionValid(txt, true); } } }

                //An empty textbox(i.e no plus,no minus) isnt considered an error
                //If IsPrecisionValid provide false then take txt back to SetPreviousText
                if (!(isPrecisionValid))
                {
                    txt.TextChanged -= TextBox_TextChanged;
                    txt.Text = GetPreviousText(txt.Name);
                    txt.SelectionStart = txt.Text.Length;
                    txt.TextChanged += TextBox_TextChanged;
                    return;
                }
            }

            //if valid then Set it as Previous Text
            SetPreviousText(txt.Name, txt.Text);
            _isTextChanged = true;
            RecalculateDegreeMinuteSecond(txt);
            if (_onValueChange != null)
            {
                _onValueChange();
            }
        }

        #region KeyUp

        /// <summary>
        /// Switch to previous control when pressing key "back" ..Else NAVIGATE AMONG TEXTBOX WHEN PRESSING KEY BACK
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            TextBox txt = (TextBox)sender;
            if (e.Key == Key.Back && txt.SelectionStart == 0 && !_isTextChanged)
            {
                switch (txt.Name)
                {
                    case MINUTE_TEXT_BOX:
                        {
                            _degreeTextBox.Focus();
                            _degreeTextBox.SelectionStart = _degreeTextBox.Text.Length;
                        }
                        break;
                    case SECOND_TEXT_BOX:
                        {
                            _minuteTextBox.Focus();
                            _minuteTextBox.SelectionStart = _minuteTextBox.Text.Length;
                        }
                        break;
                }
            }
            _isTextChanged = false;
        }
        #endregion

        #region Dependecy methods
        /// <summary>
        /// Represents The GPSDMS being disable.
        /// </summary>
        /// <param name="sender">GPSDMS control</param>
        /// <param name="e">valuechange args</param>
        private void GPSDMS_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsEnabled)
            {
                visualState = States_Normal;
            }
            else
            {
                visualState = States_Disabled;
            }

            VisualStateManager.GoToState(this, visualState, true);
        }

        #endregion

        #region Handle Events and Properties methods
        /// <summary>
        /// If _isTextboxEventRegister is true and value is passed as false.. we need to deregister so we set this
        /// if _isTextboxEventRegister is false and value is passed as true .. we neeed to do register
        /// </summary>
        private void RegisterTextBoxEvent()
        {
            if (!_isControlsLoaded)
            {
                return;
            }
            DeRegisterTextBoxEvent();
            _degreeTextBox.KeyDown += new KeyEventHandler(TextBox_KeyDown);
            _minuteTextBox.KeyDown += new KeyEventHandler(TextBox_KeyDown);
            _secondTextBox.KeyDown += new KeyEventHandler(TextBox_KeyDown);

            _degreeTextBox.KeyUp += new KeyEventHandler(TextBox_KeyUp);
            _minuteTextBox.KeyUp += new KeyEventHandler(TextBox_KeyUp);
            _secondTextBox.KeyUp += new KeyEventHandler(TextBox_KeyUp);

            _degreeTextBox.TextChanged += new TextChangedEventHandler(TextBox_TextChanged);
            _minuteTextBox.TextChanged += new TextChangedEventHandler(TextBox_TextChanged);
            _secondTextBox.TextChanged += new TextChangedEventHandler(TextBox_TextChanged);
        }

        /// <summary>
        /// If _isTextboxEventRegister is true and value is passed as false.. we need to deregister so we set this
        /// if _isTextboxEventRegister is false and value is passed as true .. we neeed to do register
        /// </summary>
        private void DeRegisterTextBoxEvent()
        {
            if (!_isControlsLoaded)
            {
                return;
            }
            _degreeTextBox.KeyDown -= TextBox_KeyDown;
            _minuteTextBox.KeyDown -= TextBox_KeyDown;
            _secondTextBox.KeyDown -= TextBox_KeyDown;

            _degreeTextBox.KeyUp -= TextBox_KeyUp;
            _minuteTextBox.KeyUp -= TextBox_KeyUp;
            _secondTextBox.KeyUp -= TextBox_KeyUp;

            _degreeTextBox.TextChanged -= TextBox_TextChanged;
            _minuteTextBox.TextChanged -= TextBox_TextChanged;
            _secondTextBox.TextChanged -= TextBox_TextChanged;
        }

        /// <summary>
        /// Textboxes are restricted to the configured precision for their decimal part.
        /// Text before the decimal character or a selected text is always valid.
        /// </summary>
        /// <param name="txt">TextBox</param>
        /// <param name="isTextChanged">true means we are checking isprecisionValid inside textchanged</param>
        private bool IsPrecisionValid(TextBox txt, bool isTextChanged = false)
        {
            string strValue = txt.Text;
            //does value contain decimal character
            if (!strValue.Contains("."))
            {
                return true;
            }
            int indexOfDecimalCharacter = strValue.IndexOf('.');
            //Value can be edited before decimal
            if (txt.SelectionStart <= indexOfDecimalCharacter)
            {
                return true;
            }
            //value has decimal and cursor postion is located after decimal character
            //value can have multilple values so if user has selected an selected handle it.
            if (txt.SelectedText != string.Empty)
            {
                return true;
            }
            string[] splittedText = strValue.Split('.');
            if (splittedText.Length > 1)
            {
                string decimalText = splittedText[1];
                //if not more than avail precision... allow
                if (isTextChanged)
                {
                    //Greater than avail precision ... dont allow (dont allow this when pasting a textbox that exceeds precision)
                    switch (txt.Name)
                    {
                        case DEGREE_TEXT_BOX:
                            {
                                if (decimalText.Length > _degreePrecision)
                                {
                                    return false;
                                }
                                else
                                {
                                    return true;
                                }
                            }
                        case MINUTE_TEXT_BOX:
                            {
                                if (decimalText.Length > _minutePrecision)
                                {
                                    return false;
                                }
                                else
                                {
                                    return true;
                                }
                            }
                        case SECOND_TEXT_BOX:
                            {
                                if (decimalText.Length > _secondPrecision)
                                {
                                    return false;
                                }
                                else
                                {
                                    return true;
                                }
                            }
                    }
                }
                else
                {
                    switch (txt.Name)
                    {
                        //If avail precision is less than allowable precision
                        case DEGREE_TEXT_BOX:
                            {
                                if (decimalText.Length < _degreePrecision)
                                {
                                    return true;
                                }
                            }
                            break;

                        case MINUTE_TEXT_BOX:
                            {
                                if (decimalText.Length < _minutePrecision)
                                {
                                    return true;
                                }
                            }
                            break;

                        case SECOND_TEXT_BOX:
                            {
                                if (decimalText.Length < _secondPrecision)
                                {
                                    return true;
                                }
                            }
                            break;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// When Pasting we should not allow paste a decimal value
        /// E.g:
        /// 1) If degree field is paste as 5.5 -> dont allow this action
        /// 2) If minute is paste than decimal is not allowed only. withis range we allwo.
        /// 3) If second is paste than any value is allowed
        /// </summary>
        /// <param name="txt">TextBox</param>
        /// <param name="value">New value of the textBox</param>
        /// <returns>true. does not allow decimal</returns>
        private bool IsPasteValueValidForDecimal(TextBox txt, double value)
        {
            //we donot allow paste value if it is decimal.. we allow manual typing of a decimal but pasting is void.
            //If we allow precison would not work.. here we have to try eliminate the decimal and use it for further precision checking which we are not currently doing
            //we are setting it for previous int value
            switch (_inputType)
            {
                case InputType.DegreeMinuteDecimal:
                    {
                        if (txt.Name == DEGREE_TEXT_BOX && (value - (int)value) > 0)
                        {
                            return false;
                        }
                    }
                    break;
                case InputType.DegreeMinuteSecondDecimal:
                    {
                        if (txt.Name == DEGREE_TEXT_BOX || txt.Name == MINUTE_TEXT_BOX)
                        {
                            if ((value - (int)value) > 0)
                            {
                                return false;
                            }
                        }
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// Since we are separating int and decimal based on condition.. like... for instance 52.5 .. 52 for minute and it might break like 35 degree 52 minute 30 second
        /// here minute is not valid since it is > 60 for all other modes except for degree mode
        /// </summary>
        /// <param name="txtName"></param>
        /// <param name="newValue"></param>
        /// <returns></returns>
        private bool IsDegreeMinuteSecondMaxMinValueValid(string txtName, double newValue)
        {
            switch (txtName)
            {
                case DEGREE_TEXT_BOX:
                    {
                        //-30 degree 0 minute 15 second is not similar to -30 degree 30 minute .. since -30 determines whether it is north or south. Therefore we check the same here
                        if ((degreeMinuteSecondProps.Minute > 0 || degreeMinuteSecondProps.Second > 0) && newValue >= _degreeMaxValue)
                        {
                            return false;
                        }
                        //If the value is more than the respective controls value
                        if (newValue > _degreeMaxValue)
                        {
                            return false;
                        }
                    }
                    break;

                case MINUTE_TEXT_BOX:
                    {
                        switch (_inputType)
                        {
                            case InputType.DegreeMinuteDecimal:
                                {
                                    if ((degreeMinuteSecondProps.Degree == _degreeMaxValue && newValue != 0) || newValue > _minuteMaxValueForDegMinMode)
                                    {
                                        return false;
                                    }
                                }
                                break;
                            case InputType.DegreeMinuteSecondDecimal:
                                {
                                    if ((degreeMinuteSecondProps.Degree == _degreeMaxValue && newValue != 0) || newValue > _minuteMaxValueForDegMinSecMode)
                                    {
                                        return false;
                                    }
                                }
                                break;
                        }
                    }
                    break;

                case SECOND_TEXT_BOX:
                    {
                        if ((degreeMinuteSecondProps.Degree == _degreeMaxValue && newValue != 0) || newValue > _secondMaxValue)
                        {
                            return false;
                        }
                    }
                    break;
            }
            return true;
        }

        private void SetPreviousText(string controlName, string value)
        {
            switch (controlName)
            {
                case DEGREE_TEXT_BOX:
                    {
                        _degreeTextBoxPreviousText = value;
                    }
                    break;
                case MINUTE_TEXT_BOX:
                    {
                        _minuteTextBoxPreviousText = value;
                    }
                    break;
                case SECOND_TEXT_BOX:
                    {
                        _secondTextBoxPreviousText = value;
                    }
                    break;
            }
        }

        /// <summary>
        /// Get Previous Text for the respective textBox
        /// </summary>
        /// <param name="controlName">controlName</param>
        /// <returns>previous Text</returns>
        private string GetPreviousText(string controlName)
        {
            string strPrevText = string.Empty;
            switch (controlName)
            {
                case DEGREE_TEXT_BOX:
                    {
                        strPrevText = _degreeTextBoxPreviousText;
                    }
                    break;
                case MINUTE_TEXT_BOX:
                    {
                        strPrevText = _minuteTextBoxPreviousText;
                    }
                    break;
                case SECOND_TEXT_BOX:
                    {
                        strPrevText = _secondTextBoxPreviousText;
                    }
                    break;
            }
            return strPrevText;
        }

        /// <summary>
        /// if the inuttype is DegreeMinuteDecimal.. pressing decimal white has DegreeTextBox nothing should happen
        /// Similarly for DegreeMinuteSecondDecimal.. pressing decimal with DegreeTextbox or MinuteTextBox nothing should happen
        /// </summary>
        /// <param name="txt"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool HandleDegreeMinuteSecondDecimalKeyPressed(TextBox txt, KeyEventArgs e)
        {
            if (_inputType == InputType.DegreeMinuteDecimal)
            {
                if (IsDecimalKeyPressed(e))
                {
                    if (txt.Name == DEGREE_TEXT_BOX)
                    {
                        e.Handled = true;
                        return true;
                    }
                }
            }
            else if (_inputType == InputType.DegreeMinuteSecondDecimal)
            {
                if (IsDecimalKeyPressed(e))
                {
                    if (txt.Name == DEGREE_TEXT_BOX || txt.Name == MINUTE_TEXT_BOX)
                    {
                        e.Handled = true;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Navigate left and right between textboxes. When using key Left and Right
        /// </summary>
        /// <param name="txt"></param>
        /// <param name="e"></param>
        private void LeftRightKeyNavigation(TextBox txt, KeyEventArgs e)
        {
            if (e.Key == Key.Right)
            {
                switch (txt.Name)
                {
                    case DEGREE_TEXT_BOX:
                        {
                            if (txt.SelectionStart == txt.Text.Length)
                            {
                                _minuteTextBox.Focus();
                            }
                        }
                        break;

                    case MINUTE_TEXT_BOX:
                        {
                            if (txt.SelectionStart == txt.Text.Length)
                            {
                                _secondTextBox.Focus();
                            }
                        }
                        break;
                }
            }
            else
            {
                switch (txt.Name)
                {
                    case MINUTE_TEXT_BOX:
                        {
                            if (txt.SelectionStart == 0)
                            {
                                _degreeTextBox.Focus();
                                _degreeTextBox.SelectionStart = _degreeTextBox.Text.Length;
                            }
                        }
                        break;
                    case SECOND_TEXT_BOX:
                        {
                            if (txt.SelectionStart == 0)
                            {
                                _minuteTextBox.Focus();
                                _minuteTextBox.SelectionStart = _minuteTextBox.Text.Length;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Tells whether decimal key is pressed
        /// </summary>
        /// <param name="e">KeyEvent</param>
        /// <returns>true - if the key pressed bool decimal</returns>
        private bool IsDecimalKeyPressed(KeyEventArgs e)
        {
            if (e.Key == Key.Decimal || e.Key == Key.OemPeriod)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tells whether key pressed is numeric key
        /// </summary>
        /// <param name="e">key pressed event</param>
        /// <returns>true - if the key pressed bool Numeric</returns>
        private bool IsNumericKeyPress(KeyEventArgs e)
        {
            if (e.Key >= Key.D0 && e.Key <= Key.D9 || e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// All Key are not assigned to text while it is keypressed.. hence we check
        /// whether Numeric Key is entered and then it is set to text based on selectionstart(pos of cursor)
        /// if selected text is there,, we remove it and add what is entered.
        /// else we just add that particular key
        /// </summary>
        /// <param name="txt">Textbox whose previous value we need to get</param>
        /// <param name="e">the key that has been entered</param>
        /// <returns></returns>
        private double GetTextBoxValue(TextBox txt, KeyEventArgs e)
        {
            double value = 0;
            int keyDigit;
            bool isKeyNumeric = GetKeyValue(e.Key, out keyDigit);
            string strValue = string.Empty;
            //decimal could be inserted inbetween as a string.so only converting to int one could insert after decimal as int like 10.5 if the key entered is 10
            bool isDecimalKeyPressed = false;
            if (!isKeyNumeric)
            {
                isDecimalKeyPressed = IsDecimalKeyPressed(e);
            }
            //if we select few characters and insert some new key then the selected characters are removed and the new key enterd is inserted
            if (txt.SelectedText != string.Empty)
            {
                strValue = txt.Text.Remove(txt.SelectionStart, txt.SelectionLength);
            }
            else
            {
                strValue = txt.Text;
            }
            if (!isKeyNumeric && isDecimalKeyPressed != false)
            {
                strValue = strValue.Insert(txt.SelectionStart, ".0");
            }
            else
            {
                strValue = strValue.Insert(txt.SelectionStart, keyDigit.ToString());
            }

            double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            return value;
        }

        /// <summary>
        /// Gets the digit of a numeric key
        /// </summary>
        /// <param name="key">key pressed</param>
        /// <param name="value">out value of the pressed key</param>
        /// <returns>true - if the key is numeric</returns>
        private bool GetKeyValue(Key key, out int value)
        {
            value = 0;
            bool isKeyNumeric = true;
            switch (key)
            {
                case Key.NumPad0: value = 0; break;
                case Key.NumPad1: value = 1; break;
                case Key.NumPad2: value = 2; break;
                case Key.NumPad3: value = 3; break;
                case Key.NumPad4: value = 4; break;
                case Key.NumPad5: value = 5; break;
                case Key.NumPad6: value = 6; break;
                case Key.NumPad7: value = 7; break;
                case Key.NumPad8: value = 8; break;
                case Key.NumPad9: value = 9; break;

                case Key.D0: value = 0; break;
                case Key.D1: value = 1; break;
                case Key.D2: value = 2; break;
                case Key.D3: value = 3; break;
                case Key.D4: value = 4; break;
                case Key.D5: value = 5; break;
                case Key.D6: value = 6; break;
                case Key.D7: value = 7; break;
                case Key.D8: value = 8; break;
                case Key.D9: value = 9; break;

                default: isKeyNumeric = false; break;
            }
            return isKeyNumeric;
        }

        /// <summary>
        /// For degree mode
        /// </summary>
        /// <param name="isRaiseEvent">true:intial load. false:during recalculate. null:NOTHING IS DEFINED SO NOTHING WAS SET BEFORE</param>
        /// <param name="valueDegree">value for degree</param>
        /// <param name="isPreviousValueEntered"></param>
        private void RenderForDegreeDecimal(bool? isRaiseEvent, double valueDegree, bool isPreviousValueEntered)
        {
            //Render is a dependency which is first loaded during OnApplyTemplate
            //Then.. htere is no need of raising it again for the initalization
            AssignValuesToControl(isRaiseEvent, valueDegree, 0, 0, isPreviousValueEntered);
            _degreeTextBoxBorder.Width = this.Width;
            _minuteTextBoxBorder.Visibility = Visibility.Collapsed;
            _minuteTextBlockBorder.Visibility = Visibility.Collapsed;
            _secondTextBoxBorder.Visibility = Visibility.Collapsed;
            _secondTextBlockBorder.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// For degreeMinute mode
        /// </summary>
        /// <param name="isRaiseEvent">true:intial load. false:during recalculate. null:NOTHING IS DEFINED SO NOTHING WAS SET BEFORE</param>
        /// <param name="valueDegree">value for degree textbox</param>
        /// <param name="valueMinute">value for minute textbox</param>
        /// <param name="isPreviousValueEntered"></param>
        private void RenderForDegreeMinuteDecimal(bool? isRaiseEvent, int valueDegree, double valueMinute, bool isPreviousValueEntered)
        {
            //Render is a dependency which is first loaded during OnApplyTemplate
            //Then.. htere is no need of raising it again for the initalization
            AssignValuesToControl(isRaiseEvent, valueDegree, valueMinute, 0, isPreviousValueEntered);
            if (!double.IsNaN(this.Width))
            {
                double actualWidth = this.Width - 10;
                double width = (int)actualWidth / 3;
                double leftOutputWidth = actualWidth - width * 3;

                _degreeTextBoxBorder.Width = width;
                _minuteTextBoxBorder.Width = width * 2 + leftOutputWidth;
            }

            _degreeTextBlockBorder.Visibility = Visibility.Visible;
            _minuteTextBoxBorder.Visibility = Visibility.Visible;
            _minuteTextBlockBorder.Visibility = Visibility.Collapsed;
            _secondTextBoxBorder.Visibility = Visibility.Collapsed;
            _secondTextBlockBorder.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// For degreeMinuteSecond mode
        /// </summary>
        /// <param name="isRaiseEvent">true:intial load. false:during recalculate. null:NOTHING IS DEFINED SO NOTHING WAS SET BEFORE</param>
        /// <param name="valueDegree">value for degree textbox</param>
        /// <param name="valueMinute">value for minute textbox</param>
        /// <param name="valueSecond">vlaue for second textbox</param>
        /// <param name="isPreviousValueEntered"></param>
        private void RenderForDegreeMinuteSecondDecimal(bool? isRaiseEvent, int valueDegree, int valueMinute, double valueSecond, bool isPreviousValueEntered)
        {
            //Render is a dependency which is first loaded during OnApplyTemplate
            //Then.. htere is no need of raising it again for the initalization
            AssignValuesToControl(isRaiseEvent, valueDegree, valueMinute, valueSecond, isPreviousValueEntered);
            if (!double.IsNaN(this.Width))
            {
                double actualWidth = this.Width - 30;
                double width = (int)actualWidth / 3;
                double leftOutputWidth = actualWidth - width * 3;

                _degreeTextBoxBorder.Width = width;
                _minuteTextBoxBorder.Width = width;
                _secondTextBoxBorder.Width = width + leftOutputWidth;
            }

            _minuteTextBoxBorder.Visibility = Visibility.Visible;
            _minuteTextBlockBorder.Visibility = Visibility.Visible;
            _secondTextBoxBorder.Visibility = Visibility.Visible;
            _secondTextBlockBorder.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Assign the assigned values to their respective controls
        /// </summary>
        /// <param name="isRaiseEvent">true:intial load. false:during recalculate. null:NOTHING IS DEFINED SO NOTHING WAS SET BEFORE</param>
        /// <param name="valueDegree">value for degree textbox</param>
        /// <param name="valueMinute">value for minute textbox</param>
        /// <param name="valueSecond">vlaue for second textbox</param>
        /// <param name="isPreviousValueEntered"></param>
        private void AssignValuesToControl(bool? isRaiseEvent, double valueDegree, double valueMinute, double valueSecond, bool isPreviousValueEntered)
        {
            //We donot need valuechange to occur for intial load
            if (isRaiseEvent != null && isRaiseEvent == false)
            {
                _degreeTextBox.TextChanged -= TextBox_TextChanged;
                _minuteTextBox.TextChanged -= TextBox_TextChanged;
                _secondTextBox.TextChanged -= TextBox_TextChanged;
            }
            //initially no value is assigned to textbox for render for other cases values are assigned in handleControlPropertyChanged
            if (isPreviousValueEntered)
            {
                _degreeTextBox.Text = Math.Round(valueDegree, _degreePrecision).ToString(CultureInfo.InvariantCulture);
                _minuteTextBox.Text = Math.Round(valueMinute, _minutePrecision).ToString(CultureInfo.InvariantCulture);
                _secondTextBox.Text = Math.Round(valueSecond, _secondPrecision).ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                _degreeTextBox.Text = _minuteTextBox.Text = _secondTextBox.Text = string.Empty;
            }
            _isDegreeMinuteSecondPropChange = false;

            if (isRaiseEvent != null && isRaiseEvent == false)
            {
                _degreeTextBox.TextChanged += TextBox_TextChanged;
                _minuteTextBox.TextChanged += TextBox_TextChanged;
                _secondTextBox.TextChanged += TextBox_TextChanged;
            }
        }
        #endregion

        /// <summary>
        /// Recalculate the text of Degree, minute and second
        /// in DegreeMode.. according to condition we need to add or subtract with existing
        /// </summary>
        /// <param name="txt">TextBox</param>
        private void RecalculateDegreeMinuteSecond(TextBox txt)
        {
            double value = 0;
            if (txt.Text != string.Empty)
            {
                value = Convert.ToDouble(txt.Text, CultureInfo.InvariantCulture);
            }
            switch (_inputType)
            {
                case InputType.DegreeDecimal:
                    {
                        degreeMinuteSecondProps.UserChangeDegreeVal = true;
                        degreeMinuteSecondProps.Degree = value;
                    }
                    break;
                case InputType.DegreeMinuteDecimal:
                    {
                        if (txt.Name == DEGREE_TEXT_BOX)
                        {
                            degreeMinuteSecondProps.UserChangeDegreeVal = true;
                            degreeMinuteSecondProps.Degree = ((degreeMinuteSecondProps.Degree - (int)degreeMinuteSecondProps.Degree)) + value;
                        }
                        else if (txt.Name == MINUTE_TEXT_BOX)
                        {
                            degreeMinuteSecondProps.UserChangeMinuteVal = true;
                            degreeMinuteSecondProps.Minute = value;
                        }
                    }
                    break;

                case InputType.DegreeMinuteSecondDecimal:
                    {
                        if (txt.Name == DEGREE_TEXT_BOX)
                        {
                            degreeMinuteSecondProps.UserChangeDegreeVal = true;
                            degreeMinuteSecondProps.Degree = ((degreeMinuteSecondProps.Degree - (int)degreeMinuteSecondProps.Degree)) + value;
                        }
                        else if (txt.Name == MINUTE_TEXT_BOX)
                        {
                            degreeMinuteSecondProps.UserChangeMinuteVal = true;
                            degreeMinuteSecondProps.Minute = (degreeMinuteSecondProps.Minute - (int)degreeMinuteSecondProps.Minute) + value;
                        }
                        else if (txt.Name == SECOND_TEXT_BOX)
                        {
                            degreeMinuteSecondProps.UserChangeSecondVal = true;
                            degreeMinuteSecondProps.Second = value;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Function that should be called during inital load
        /// Render is also refreshed during intial load which means all values are loaded via render
        /// </summary>
        /// <param name="inputType">DegreeMinuteSecondDecimal</param>
        /// <param name="isRaiseEvent">bool raise OnValueChange</param>
        public void Render(InputType inputType, bool? isRaiseEvent = true)
        {
            //Render is performed during paste method and this method in turn recalculates the textbox.. it means .. if textbox is empty Title must not appear
            //IsValueEntered is a dependency that provides appropriate display at intial level.
            bool isPreviousValueEntered = IsValueEntered;
            if (IsInitialValueEntered)
            {
                isPreviousValueEntered = true;
            }

            InputType previousInput = _inputType;
            _inputType = inputType;
            if (!_isControlsLoaded)
            {
                return;
            }

            //recalculate props
            switch (previousInput)
            {
                case InputType.DegreeDecimal:
                    {
                        //if user has change the value of degree.. recalculate degreeminute second.
                        if (degreeMinuteSecondProps.UserChangeDegreeVal)
                        {
                            degreeMinuteSecondProps.UserChangeDegreeVal = false;
                            Tuple<double, double, double> data = GPSDMSHelper.DegreeToDegreeMinuteSecond(degreeMinuteSecondProps.Degree);
                            degreeMinuteSecondProps.Minute = data.Item2;
                            degreeMinuteSecondProps.Second = data.Item3;
                        }
                    }
                    break;
                case InputType.DegreeMinuteDecimal:
                    {
                        if (degreeMinuteSecondProps.UserChangeMinuteVal)
                        {
                            degreeMinuteSecondProps.UserChangeMinuteVal = false;
                            degreeMinuteSecondProps.Degree = GPSDMSHelper.DegreeMinuteToDegree((int)degreeMinuteSecondProps.Degree, degreeMinuteSecondProps.Minute);
                            Tuple<int, int, double> data = GPSDMSHelper.DegreeMinuteToDegreeMinuteSecond((int)degreeMinuteSecondProps.Degree, degreeMinuteSecondProps.Minute);
                            degreeMinuteSecondProps.Second = data.Item3;
                        }
                    }
                    break;
                case InputType.DegreeMinuteSecondDecimal:
                    {
                        if (degreeMinuteSecondProps.UserChangeSecondVal || degreeMinuteSecondProps.UserChangeMinuteVal)
                        {
                            degreeMinuteSecondProps.UserChangeSecondVal = false;
                            degreeMinuteSecondProps.UserChangeMinuteVal = false;
                            degreeMinuteSecondProps.Degree = GPSDMSHelper.DegreeMinuteSecondToDegree((int)degreeMinuteSecondProps.Degree, (int)degreeMinuteSecondProps.Minute, degreeMinuteSecondProps.Second);
                            Tuple<int, double> data = GPSDMSHelper.DegreeMinuteSecondToDegreeMinute((int)degreeMinuteSecondProps.Degree, (int)degreeMinuteSecondProps.Minute, degreeMinuteSecondProps.Second);
                            degreeMinuteSecondProps.Minute = data.Item2;
                        }
                    }
                    break;
            }

            //render ui for respective chanes
            switch (inputType)
            {
                case InputType.DegreeDecimal:
                    {
                        RenderForDegreeDecimal(isRaiseEvent, degreeMinuteSecondProps.Degree, isPreviousValueEntered);
                    }
                    break;
                case InputType.DegreeMinuteDecimal:
                    {
                        RenderForDegreeMinuteDecimal(isRaiseEvent, (int)degreeMinuteSecondProps.Degree, degreeMinuteSecondProps.Minute, isPreviousValueEntered);
                    }
                    break;
                case InputType.DegreeMinuteSecondDecimal:
                    {
                        RenderForDegreeMinuteSecondDecimal(isRaiseEvent, (int)degreeMinuteSecondProps.Degree, (int)degreeMinuteSecondProps.Minute, degreeMinuteSecondProps.Second, isPreviousValueEntered);
                    }
                    break;
            }
        }

        public void Clear(bool isTextBoxMakeEmpty = false)
        {
            degreeMinuteSecondProps.Degree = 0;
            degreeMinuteSecondProps.Minute = 0;
            degreeMinuteSecondProps.Second = 0;

            if (isTextBoxMakeEmpty)
            {
                if (_degreeTextBox != null)
                {
                    _degreeTextBox.Text = string.Empty;
                }
                if (_minuteTextBox != null)
                {
                    _minuteTextBox.Text = string.Empty;
                }
                if (_secondTextBox != null)
                {
                    _secondTextBox.Text = string.Empty;
                }
            }
        }

        #region Using Custom Enums

        public enum InputType
        {
            DegreeDecimal,
            DegreeMinuteDecimal,
            DegreeMinuteSecondDecimal
        }

        #endregion
    }
}
