/*
 * Backs a device-parameter screen with operating-frequency check boxes, an "uncertain" option that
 * selects every available frequency, one master-interface choice and a set of slave-interface
 * check boxes, each held as a Checked/Enabled property pair. Setters only store a flag and raise a
 * change notification. The getters do the work: they copy the current selection into the shared
 * AppRepository.Instance.NewPlanModel and cascade enable/check rules to related boxes. So the
 * model reflects a change only when the getter is next read, for instance by a binding reacting to
 * the notification. The public ToggleOperatingFrequency narrows the frequency boxes to those that
 * metadata models support for the plan's region code.
 */
using System.Collections.Generic;
using System.Linq;

using TORTARIX.Helpers;
using TORTARIX.Repository;
using TORTARIX.Resources;

namespace TORTARIX.ViewModels
{
    /// <summary>
    /// Rule helpers read the backing fields rather than the properties, so checking state inside a
    /// rule does not fire getter side effects such as dictionary writes or further cascades.
    /// </summary>
    internal class SelectDeviceParametersViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Each box has a Checked flag and an Enabled flag. Every Enabled flag starts true except
        /// the HART one, and every Checked flag starts false.
        /// </summary>
        private bool _isOperatingFrequencyUncertainCheckBoxChecked;
        private bool _isOperatingFrequencyUncertainCheckBoxEnabled = true;
        private bool _isOperatingFrequency1CheckBoxChecked;
        private bool _isOperatingFrequency1CheckBoxEnabled = true;
        private bool _isOperatingFrequency2CheckBoxChecked;
        private bool _isOperatingFrequency2CheckBoxEnabled = true;
        private bool _isOperatingFrequency3CheckBoxChecked;
        private bool _isOperatingFrequency3CheckBoxEnabled = true;

        private bool _isSlaveInterfaceEthernetCheckBoxChecked;
        private bool _isSlaveInterfaceEthernetCheckBoxEnabled = true;
        private bool _isSlaveInterfaceSerialCheckBoxChecked;
        private bool _isSlaveInterfaceSerialCheckBoxEnabled = true;
        private bool _isSlaveInterfaceIoCheckBoxChecked;
        private bool _isSlaveInterfaceIoCheckBoxEnabled = true;
        private bool _isSlaveInterfaceHARTCheckBoxChecked;
        /// <summary>
        /// The three master flags are separate bools. Each master getter that finds its own flag
        /// true writes its name into SelectedMasterInterface.
        /// </summary>
        private bool _isMasterInterfaceEthernetRadioButtonChecked;
        private bool _isMasterInterfaceSerialRadioButtonChecked;
        private bool _isMasterInterfaceIoRadioButtonChecked;
        /// <summary>
        /// Has no initializer, so it starts false and HART stays locked until
        /// SetCheckBoxForSlaveInterface finds master Ethernet together with a checked 2.4 GHz box.
        /// </summary>
        private bool _isSlaveInterfaceHARTCheckBoxEnabled;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Needs no setup because state comes from field initializers. Frequency availability is
        /// applied only when ToggleOperatingFrequency is called.
        /// </summary>
        public SelectDeviceParametersViewModel()
        {
            // Method intentionally left empty.
        }

        #endregion Constructor

        #region Properties

        public bool IsOperatingFrequencyUncertainCheckBoxChecked
        {
            get
            {
                // Each read re-applies the uncertain rule. When checked, every still-enabled
                // frequency box is checked and locked. When unchecked, only boxes that are checked
                // are unlocked, so a box that ToggleOperatingFrequency left disabled and unchecked
                // stays disabled.
                if (this._isOperatingFrequencyUncertainCheckBoxChecked)
                {
                    this.SetCheckBoxForUncertainFrequency();
                }
                else
                {
                    this.OperatingFrequencyUncertainCheckBox_Unchecked();
                }

                return this._isOperatingFrequencyUncertainCheckBoxChecked;
            }

            set
            {
                // Equal values are ignored, so a repeated set raises no notification.
                if (this._isOperatingFrequencyUncertainCheckBoxChecked != value)
                {
                    this._isOperatingFrequencyUncertainCheckBoxChecked = value;
                    this.NotifyPropertyChanged(IsOperatingFrequencyUncertainCheckBoxCheckedPropName);
                }
            }
        }

        public bool IsOperatingFrequency1CheckBoxChecked
        {
            get
            {
                if (this._isOperatingFrequency1CheckBoxChecked)
                {
                    // SelectedFrequencies is used as a set: a key is present with value true while
                    // its box is checked and absent otherwise. The ContainsKey guards keep Add
                    // from meeting an existing key and make repeated reads idempotent.
                    if (!AppRepository.Instance.NewPlanModel.SelectedFrequencies.ContainsKey("FREQ_900_MHz"))
                    {
                        AppRepository.Instance.NewPlanModel.SelectedFrequencies.Add("FREQ_900_MHz", true);
                    }
                }
                else
                {
                    if (AppRepository.Instance.NewPlanModel.SelectedFrequencies.ContainsKey("FREQ_900_MHz"))
                    {
                        AppRepository.Instance.NewPlanModel.SelectedFrequencies.Remove("FREQ_900_MHz");
                    }
                }

                return this._isOperatingFrequency1CheckBoxChecked;
            }

            set
            {
                if (this._isOperatingFrequency1CheckBoxChecked != value)
                {
                    this._isOperatingFrequency1CheckBoxChecked = value;
                    this.NotifyPropertyChanged(IsOperatingFrequency1CheckBoxCheckedPropName);
                }
            }
        }

        public bool IsOperatingFrequency2CheckBoxChecked
        {
            get
            {
                if (this._isOperatingFrequency2CheckBoxChecked)
                {
                    if (!AppRepository.Instance.NewPlanModel.SelectedFrequencies.ContainsKey("FREQ_2_4_GHz"))
                    {
                        AppRepository.Instance.NewPlanModel.SelectedFrequencies.Add("FREQ_2_4_GHz", true);
                    }

                    // The 2.4 GHz choice is one of the two conditions for the HART box, so HART
                    // availability is re-evaluated in both branches.
                    this.SetCheckBoxForSlaveInterface();
                }
                else
                {
                    if (AppRepository.Instance.NewPlanModel.SelectedFrequencies.ContainsKey("FREQ_2_4_GHz"))
                    {
                        AppRepository.Instance.NewPlanModel.SelectedFrequencies.Remove("FREQ_2_4_GHz");
                    }

                    this.SetCheckBoxForSlaveInterface();
                }

                return this._isOperatingFrequency2CheckBoxChecked;
            }

            set
            {
                if (this._isOperatingFrequency2CheckBoxChecked != value)
                {
                    this._isOperatingFrequency2CheckBoxChecked = value;
                    this.NotifyPropertyChanged(IsOperatingFrequency2CheckBoxCheckedPropName);
                }
            }
        }

        public bool IsOperatingFrequency3CheckBoxChecked
        {
            get
            {
                if (this._isOperatingFrequency3CheckBoxChecked)
                {
                    if (!AppRepository.Instance.NewPlanModel.SelectedFrequencies.ContainsKey("FREQ_5_GHz"))
                    {
                        AppRepository.Instance.NewPlanModel.SelectedFrequencies.Add("FREQ_5_GHz", true);
                    }
                }
                else
                {
                    if (AppRepository.Instance.NewPlanModel.SelectedFrequencies.ContainsKey("FREQ_5_GHz"))
                    {
                        AppRepository.Instance.NewPlanModel.SelectedFrequencies.Remove("FREQ_5_GHz");
                    }
                }

                return this._isOperatingFrequency3CheckBoxChecked;
            }

            set
            {
                if (this._isOperatingFrequency3CheckBoxChecked != value)
                {
                    this._isOperatingFrequency3CheckBoxChecked = value;
                    this.NotifyPropertyChanged(IsOperatingFrequency3CheckBoxCheckedPropName);
                }
            }
        }

        /// <summary>
        /// Enabled properties are plain stored flags with change notification. The rules that flip
        /// them live in the Checked getters, the helper methods and ToggleOperatingFrequency.
        /// </summary>
        public bool IsOperatingFrequencyUncertainCheckBoxEnabled
        {
            get
            {
                return this._isOperatingFrequencyUncertainCheckBoxEnabled;
            }

            set
            {
                if (this._isOperatingFrequencyUncertainCheckBoxEnabled != value)
                {
                    this._isOperatingFrequencyUncertainCheckBoxEnabled = value;
                    this.NotifyPropertyChanged(IsOperatingFrequencyUncertainCheckBoxEnabledPropName);
                }
            }
        }

        public bool IsOperatingFrequency1CheckBoxEnabled
        {
            get
            {
                return this._isOperatingFrequency1CheckBoxEnabled;
            }

            set
            {
                if (this._isOperatingFrequency1CheckBoxEnabled != value)
                {
                    this._isOperatingFrequency1CheckBoxEnabled = value;
                    this.NotifyPropertyChanged(IsOperatingFrequency1CheckBoxEnabledPropName);
                }
            }
        }

        public bool IsOperatingFrequency2CheckBoxEnabled
        {
            get
            {
                return this._isOperatingFrequency2CheckBoxEnabled;
            }

            set
            {
                if (this._isOperatingFrequency2CheckBoxEnabled != value)
                {
                    this._isOperatingFrequency2CheckBoxEnabled = value;
                    this.NotifyPropertyChanged(IsOperatingFrequency2CheckBoxEnabledPropName);
                }
            }
        }

        public bool IsOperatingFrequency3CheckBoxEnabled
        {
            get
            {
                return this._isOperatingFrequency3CheckBoxEnabled;
            }

            set
            {
                if (this._isOperatingFrequency3CheckBoxEnabled != value)
                {
                    this._isOperatingFrequency3CheckBoxEnabled = value;
                    this.NotifyPropertyChanged(IsOperatingFrequency3CheckBoxEnabledPropName);
                }
            }
        }

        public bool IsMasterInterfaceEthernetRadioButtonChecked
        {
            get
            {
                if (this._isMasterInterfaceEthernetRadioButtonChecked)
                {
                    // SelectedMasterInterface is only ever assigned, never cleared, so it keeps
                    // the value written by the last master getter that was read while checked.
                    AppRepository.Instance.NewPlanModel.SelectedMasterInterface = "ETHERNET";

                    // HART availability depends on master Ethernet, so this getter re-evaluates it
                    // in both branches. The Serial and Io getters do not call
                    // SetCheckBoxForSlaveInterface, so moving the master away from Ethernet
                    // updates HART only when this getter is read with its flag false.
                    this.SetCheckBoxForSlaveInterface();
                }
                else
                {
                    this.SetCheckBoxForSlaveInterface();
                }

                return this._isMasterInterfaceEthernetRadioButtonChecked;
            }

            set
            {
                if (this._isMasterInterfaceEthernetRadioButtonChecked != value)
                {
                    this._isMasterInterfaceEthernetRadioButtonChecked = value;
                    this.NotifyPropertyChanged(IsMasterInterfaceEthernetRadioButtonCheckedPropName);
                }
            }
        }

        public bool IsMasterInterfaceSerialRadioButtonChecked
        {
            get
            {
                // Writes only when checked. An unchecked read leaves whatever value another master
                // getter wrote.
                if (this._isMasterInterfaceSerialRadioButtonChecked)
                {
                    AppRepository.Instance.NewPlanModel.SelectedMasterInterface = "SERIAL";
                }

                return this._isMasterInterfaceSerialRadioButtonChecked;
            }

            set
            {
                if (this._isMasterInterfaceSerialRadioButtonChecked != value)
                {
                    this._isMasterInterfaceSerialRadioButtonChecked = value;
                    this.NotifyPropertyChanged(IsMasterInterfaceSerialRadioButtonCheckedPropName);
                }
            }
        }

        public bool IsMasterInterfaceIoRadioButtonChecked
        {
            get
            {
                if (this._isMasterInterfaceIoRadioButtonChecked)
                {
                    AppRepository.Instance.NewPlanModel.SelectedMasterInterface = "IO";
                }

                return this._isMasterInterfaceIoRadioButtonChecked;
            }

            set
            {
                if (this._isMasterInterfaceIoRadioButtonChecked != value)
                {
                    this._isMasterInterfaceIoRadioButtonChecked = value;
                    this.NotifyPropertyChanged(IsMasterInterfaceIoRadioButtonCheckedPropName);
                }
            }
        }

        public bool IsSlaveInterfaceEthernetCheckBoxChecked
        {
            get
            {
                if (this._isSlaveInterfaceEthernetCheckBoxChecked)
                {
                    // Checking Ethernet, Serial or Io locks the HART box, which keeps HART
                    // exclusive of these three.
                    this.IsSlaveInterfaceHARTCheckBoxEnabled = false;

                    if (!AppRepository.Instance.NewPlanModel.SelectedSlaveInterfaces.ContainsKey("ETHERNET"))
                    {
                        AppRepository.Instance.NewPlanModel.SelectedSlaveInterfaces.Add("ETHERNET", true);
                    }
                }
                else
                {
                    // SetCheckBoxForSlaveInterface reads the fields, so HART is unlocked again
                    // only when all three of Ethernet, Serial and Io are off and the master/2.4
                    // GHz condition holds. For example, with Ethernet and Serial checked,
                    // unchecking Ethernet leaves Serial on, and HART stays locked.
                    this.SetCheckBoxForSlaveInterface();

                    if (AppRepository.Instance.NewPlanModel.SelectedSlaveInterfaces.ContainsKey("ETHERNET"))
                    {
                        AppRepository.Instance.NewPlanModel.SelectedSlaveInterfaces.Remove("ETHERNET");
                    }
                }

                return this._isSlaveInterfaceEthernetCheckBoxChecked;
            }

            set
            {
                if (this._isSlaveInterfaceEthernetCheckBoxChecked != value)
                {
                    this._isSlaveInterfaceEthernetCheckBoxChecked = value;
                    this.NotifyPropertyChanged("IsSlaveInterfaceEthernetCheckBoxChecked");
                }
            }
        }

        public bool IsSlaveInterfaceSerialCheckBoxChecked
        {
            get
            {
                if (this._isSlaveInterfaceSerialCheckBoxChecked)
                {
                    this.IsSlaveInterfaceHARTCheckBoxEnabled = false;

                    if (!AppRepository.Instance.NewPlanModel.SelectedSlaveInterfaces.ContainsKey("SERIAL"))
                    {
                        AppRepository.Instance.NewPlanModel.SelectedSlaveInterfaces.Add("SERIAL", true);
                    }
                }
                else
                {
                    this.SetCheckBoxForSlaveInterface();

                    if (AppRepository.Instance.NewPlanModel.SelectedSlaveInterfaces.ContainsKey("SERIAL"))
                    {
                        AppRepository.Instance.NewPlanModel.SelectedSlaveInterfaces.Remove("SERIAL");
                    }
                }

                return this._isSlaveInterfaceSerialCheckBoxChecked;
            }

            set
            {
                if (this._isSlaveInterfaceSerialCheckBoxChecked != value)
                {
                    this._isSlaveInterfaceSerialCheckBoxChecked = value;
                    this.NotifyPropertyChanged("IsSlaveInterfaceSerialCheckBoxChecked");
                }
            }
        }

        public bool IsSlaveInterfaceIoCheckBoxChecked
        {
            get
            {
                if (this._isSlaveInterfaceIoCheckBoxChecked)
                {
                    this.IsSlaveInterfaceHARTCheckBoxEnabled = false;

                    if (!AppRepository.Instance.NewPlanModel.SelectedSlaveInterfaces.ContainsKey("IO"))
                    {
                        AppRepository.Instance.NewPlanModel.SelectedSlaveInterfaces.Add("IO", true);
                    }
                }
                else
                {
                    this.SetCheckBoxForSlaveInterface();

                    if (AppRepository.Instance.NewPlanModel.SelectedSlaveInterfaces.ContainsKey("IO"))
                    {
                        AppRepository.Instance.NewPlanModel.SelectedSlaveInterfaces.Remove("IO");
                    }
                }

                return this._isSlaveInterfaceIoCheckBoxChecked;
            }

            set
            {
                if (this._isSlaveInterfaceIoCheckBoxChecked != value)
                {
                    this._isSlaveInterfaceIoCheckBoxChecked = value;
                    this.NotifyPropertyChanged("IsSlaveInterfaceIoCheckBoxChecked");
                }
            }
        }

        public bool IsSlaveInterfaceHARTCheckBoxChecked
        {
            get
            {
                if (this._isSlaveInterfaceHARTCheckBoxChecked)
                {
                    // The chained assignment sets Serial, then Io, then Ethernet through their
                    // setters, and each setter raises its own notification. The value handed along
                    // is the literal false, not a getter result. Their SelectedSlaveInterfaces
                    // keys are removed when those getters are read.
                    this.IsSlaveInterfaceEthernetCheckBoxChecked = this.IsSlaveInterfaceIoCheckBoxChecked = this.IsSlaveInterfaceSerialCheckBoxChecked = false;
                    this.IsSlaveInterfaceEthernetCheckBoxEnabled = this.IsSlaveInterfaceIoCheckBoxEnabled = this.IsSlaveInterfaceSerialCheckBoxEnabled = false;

                    if (!AppRepository.Instance.NewPlanModel.SelectedSlaveInterfaces.ContainsKey("HART"))
                    {
                        AppRepository.Instance.NewPlanModel.SelectedSlaveInterfaces.Add("HART", true);
                    }
                }
                else
                {
                    // Re-enables all three boxes even if they were already enabled, and does not
                    // restore their earlier checked state.
                    this.IsSlaveInterfaceEthernetCheckBoxEnabled = this.IsSlaveInterfaceIoCheckBoxEnabled = this.IsSlaveInterfaceSerialCheckBoxEnabled = true;

                    if (AppRepository.Instance.NewPlanModel.SelectedSlaveInterfaces.ContainsKey("HART"))
                    {
                        AppRepository.Instance.NewPlanModel.SelectedSlaveInterfaces.Remove("HART");
                    }
                }

                return this._isSlaveInterfaceHARTCheckBoxChecked;
            }

            set
            {
                if (this._isSlaveInterfaceHARTCheckBoxChecked != value)
                {
                    this._isSlaveInterfaceHARTCheckBoxChecked = value;
                    this.NotifyPropertyChanged(IsSlaveInterfaceHARTCheckBoxCheckedPropName);
                }
            }
        }

        public bool IsSlaveInterfaceEthernetCheckBoxEnabled
        {
            get
            {
                return this._isSlaveInterfaceEthernetCheckBoxEnabled;
            }

            set
            {
                if (this._isSlaveInterfaceEthernetCheckBoxEnabled != value)
                {
                    this._isSlaveInterfaceEthernetCheckBoxEnabled = value;
                    this.NotifyPropertyChanged(IsSlaveInterfaceEthernetCheckBoxEnabledPropName);
                }
            }
        }

        public bool IsSlaveInterfaceSerialCheckBoxEnabled
        {
            get
            {
                return this._isSlaveInterfaceSerialCheckBoxEnabled;
            }

            set
            {
                if (this._isSlaveInterfaceSerialCheckBoxEnabled != value)
                {
                    this._isSlaveInterfaceSerialCheckBoxEnabled = value;
                    this.NotifyPropertyChanged(IsSlaveInterfaceSerialCheckBoxEnabledPropName);
                }
            }
        }

        public bool IsSlaveInterfaceIoCheckBoxEnabled
        {
            get
            {
                return this._isSlaveInterfaceIoCheckBoxEnabled;
            }

            set
            {
                if (this._isSlaveInterfaceIoCheckBoxEnabled != value)
                {
                    this._isSlaveInterfaceIoCheckBoxEnabled = value;
                    this.NotifyPropertyChanged(IsSlaveInterfaceIoCheckBoxEnabledPropName);
                }
            }
        }

        /// <summary>
        /// Written by SetCheckBoxForSlaveInterface and by the Ethernet, Serial and Io getters.
        /// HART's own getter never changes it.
        /// </summary>
        public bool IsSlaveInterfaceHARTCheckBoxEnabled
        {
            get
            {
                return this._isSlaveInterfaceHARTCheckBoxEnabled;
            }

            set
            {
                if (this._isSlaveInterfaceHARTCheckBoxEnabled != value)
                {
                    this._isSlaveInterfaceHARTCheckBoxEnabled = value;
                    this.NotifyPropertyChanged(IsSlaveInterfaceHARTCheckBoxEnabledPropName);
                }
            }
        }

        public string OperatingFrequencyUncertainCheckBoxContent
        {
            get
            {
                return AppResource.OperatingFrequencyUncertain;
            }
        }

        /// <summary>
        /// The label comes from the same key that this box writes into SelectedFrequencies, which
        /// keeps the shown text and the stored value paired.
        /// </summary>
        public string OperatingFrequency1CheckBoxContent
        {
            get
            {
                return CommonHelper.GetOperatingFrequencyText("FREQ_900_MHz");
            }
        }

        public string OperatingFrequency2CheckBoxContent
        {
            get
            {
                return CommonHelper.GetOperatingFrequencyText("FREQ_2_4_GHz");
            }
        }

        public string OperatingFrequency3CheckBoxContent
        {
            get
            {
                return CommonHelper.GetOperatingFrequencyText("FREQ_5_GHz");
            }
        }

        #endregion Properties

        #region Method

        /// <summary>
        /// Decides HART only while none of Serial, Io and Ethernet is checked; otherwise HART is
        /// left as is. HART is enabled when master Ethernet and 2.4 GHz are both checked. In every
        /// other case it is first unchecked and then disabled, so a locked HART cannot stay
        /// selected. For example, with master Ethernet and 2.4 GHz on, HART is enabled; after 2.4
        /// GHz is unchecked, HART is unchecked and disabled.
        /// </summary>
        private void SetCheckBoxForSlaveInterface()
        {
            if (!this._isSlaveInterfaceSerialCheckBoxChecked &&
                    !this._isSlaveInterfaceIoCheckBoxChecked &&
                        !this._isSlaveInterfaceEthernetCheckBoxChecked)
            {
                if (this._isMasterInterfaceEthernetRadioButtonChecked && this._isOperatingFrequency2CheckBoxChecked)
                {
                    this.IsSlaveInterfaceHARTCheckBoxEnabled = true;
                }
                else
                {
                    this.IsSlaveInterfaceHARTCheckBoxChecked = false;
                    this.IsSlaveInterfaceHARTCheckBoxEnabled = false;
                }
            }
        }
        
        /// <summary>
        /// Checks and locks each frequency box that is still enabled. A box that is already
        /// disabled, either unsupported in the region or already locked here, is skipped, so the
        /// uncertain option selects only available frequencies. Checking goes through the setters,
        /// so each key reaches SelectedFrequencies when that box's getter is read.
        /// </summary>
        private void SetCheckBoxForUncertainFrequency()
        {
            if (this._isOperatingFrequency1CheckBoxEnabled)
            {
                this.IsOperatingFrequency1CheckBoxChecked = true;
                this.IsOperatingFrequency1CheckBoxEnabled = false;
            }

            if (this._isOperatingFrequency2CheckBoxEnabled)
            {
                this.IsOperatingFrequency2CheckBoxChecked = true;
                this.IsOperatingFrequency2CheckBoxEnabled = false;
            }

            if (this._isOperatingFrequency3CheckBoxEnabled)
            {
                this.IsOperatingFrequency3CheckBoxChecked = true;
                this.IsOperatingFrequency3CheckBoxEnabled = false;
            } 
        }

        /// <summary>
        /// Reverses the lock from SetCheckBoxForUncertainFrequency by re-enabling boxes that are
        /// checked, and leaves them checked. Unchecked boxes are not touched, whether they are
        /// enabled or disabled.
        /// </summary>
        private void OperatingFrequencyUncertainCheckBox_Unchecked()
        {
            if (this._isOperatingFrequency1CheckBoxChecked)
            {
                this.IsOperatingFrequency1CheckBoxEnabled = true;
            }

            if (this._isOperatingFrequency2CheckBoxChecked)
            {
                this.IsOperatingFrequency2CheckBoxEnabled = true;
            }

            if (this._isOperatingFrequency3CheckBoxChecked)
            {
                this.IsOperatingFrequency3CheckBoxEnabled = true;
            }
        }

        public void ToggleOperatingFrequency()
        {
            // Where is lazy, so each of the three scans below re-runs the filter and reads
            // RegionCode at that moment. Models without an entry for the region code add nothing,
            // and if no model matches, all three frequency boxes stay disabled.
            var models = MetadataRepository.Instance.Models.Values.Where(m =>
                { return m.Regions.ContainsKey(AppRepository.Instance.NewPlanModel.RegionCode); });

            // Starting from all disabled means each box ends enabled only if a scan below finds a
            // match for its key.
            this.IsOperatingFrequency1CheckBoxEnabled = false;
            this.IsOperatingFrequency2CheckBoxEnabled = false;
            this.IsOperatingFrequency3CheckBoxEnabled = false;

            foreach (var model in models)
            {
                foreach (var radio in model.Radios.Values)
                {
                    // A frequency is available when any protocol of any radio of any matching
                    // model lists its key in SupportedOperatingFrequency. The inner break stops at
                    // the first such radio, and the field check that follows ends the model scan.
                    if (radio.Protocols.Values.Count(p => p.SupportedOperatingFrequency.Contains("FREQ_900_MHz")) > 0)
                    {
                        this.IsOperatingFrequency1CheckBoxEnabled = true;
                        break;
                    }
                }
                if (this._isOperatingFrequency1CheckBoxEnabled)
                {
                    break;
                }
            }

            // The same scan for the 2.4 GHz key. The 5 GHz scan below follows the same pattern.
            foreach (var model in models)
            {
                foreach (var radio in model.Radios.Values)
                {
                    if (radio.Protocols.Values.Count(p => p.SupportedOperatingFrequency.Contains("FREQ_2_4_GHz")) > 0)
                    {
                        this.IsOperatingFrequency2CheckBoxEnabled = true;
                        break;
                    }
                }
                if (this._isOperatingFrequency2CheckBoxEnabled)
                {
                    break;
                }
            }

            foreach (var model in models)
            {
                foreach (var radio in model.Radios.Values)
                {
                    if (radio.Protocols.Values.Count(p => p.SupportedOperatingFrequency.Contains("FREQ_5_GHz")) > 0)
                    {
                        this.IsOperatingFrequency3CheckBoxEnabled = true;
                        break;
                    }
                }
                if (this._isOperatingFrequency3CheckBoxEnabled)
                {
                    break;
                }
            }

            // A frequency no longer offered is unchecked so it cannot stay selected while locked,
            // and its SelectedFrequencies key is removed when the getter is next read. For
            // example, if the region offers only 900 MHz and 2.4 GHz was checked, box 2 ends
            // disabled and unchecked, and its getter also re-evaluates HART.
            if (!this._isOperatingFrequency1CheckBoxEnabled && this._isOperatingFrequency1CheckBoxChecked)
            {
                this.IsOperatingFrequency1CheckBoxChecked = false;
            }

            if (!this._isOperatingFrequency2CheckBoxEnabled && this._isOperatingFrequency2CheckBoxChecked)
            {
                this.IsOperatingFrequency2CheckBoxChecked = false;
            }

            if (!this._isOperatingFrequency3CheckBoxEnabled && this._isOperatingFrequency3CheckBoxChecked)
            {
                this.IsOperatingFrequency3CheckBoxChecked = false;
            }

            // The enable pass above may have unlocked boxes that the uncertain option had locked,
            // so the lock is applied again. For example, with uncertain checked and a region
            // supporting 900 MHz and 5 GHz, those two end checked and disabled, while 2.4 GHz ends
            // unchecked and disabled.
            if (this._isOperatingFrequencyUncertainCheckBoxChecked)
            {
                SetCheckBoxForUncertainFrequency();
            }
        }

        #endregion Methods

        /// <summary>
        /// These are the property names passed to NotifyPropertyChanged, and each must match its
        /// property's name exactly because notifications are matched by name string. The slave
        /// Ethernet, Serial and Io Checked setters pass their names as literals instead.
        /// </summary>
        public const string IsOperatingFrequencyUncertainCheckBoxCheckedPropName = "IsOperatingFrequencyUncertainCheckBoxChecked";
        public const string IsOperatingFrequency1CheckBoxCheckedPropName = "IsOperatingFrequency1CheckBoxChecked";
        public const string IsOperatingFrequency2CheckBoxCheckedPropName = "IsOperatingFrequency2CheckBoxChecked";
        public const string IsOperatingFrequency3CheckBoxCheckedPropName = "IsOperatingFrequency3CheckBoxChecked";

        public const string IsOperatingFrequencyUncertainCheckBoxEnabledPropName = "IsOperatingFrequencyUncertainCheckBoxEnabled";
        public const string IsOperatingFrequency1CheckBoxEnabledPropName = "IsOperatingFrequency1CheckBoxEnabled";
        public const string IsOperatingFrequency2CheckBoxEnabledPropName = "IsOperatingFrequency2CheckBoxEnabled";
        public const string IsOperatingFrequency3CheckBoxEnabledPropName = "IsOperatingFrequency3CheckBoxEnabled";

        public const string IsMasterInterfaceEthernetRadioButtonCheckedPropName = "IsMasterInterfaceEthernetRadioButtonChecked";
        public const string IsMasterInterfaceSerialRadioButtonCheckedPropName = "IsMasterInterfaceSerialRadioButtonChecked";
        public const string IsMasterInterfaceIoRadioButtonCheckedPropName = "IsMasterInterfaceIoRadioButtonChecked";
        public const string IsSlaveInterfaceHARTCheckBoxCheckedPropName = "IsSlaveInterfaceHARTCheckBoxChecked";
        public const string IsSlaveInterfaceEthernetCheckBoxEnabledPropName = "IsSlaveInterfaceEthernetCheckBoxEnabled";
        public const string IsSlaveInterfaceSerialCheckBoxEnabledPropName = "IsSlaveInterfaceSerialCheckBoxEnabled";
        public const string IsSlaveInterfaceIoCheckBoxEnabledPropName = "IsSlaveInterfaceIoCheckBoxEnabled";
        public const string IsSlaveInterfaceHARTCheckBoxEnabledPropName = "IsSlaveInterfaceHARTCheckBoxEnabled";
    }
}
