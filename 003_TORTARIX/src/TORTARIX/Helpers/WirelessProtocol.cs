/*
 * Models each supported wireless protocol as a subclass of one abstract base that fixes its
 * protocol name and the frequency-band keys it can run on. Each subclass constructor adds exactly
 * one band key to a per-instance list declared on the base. Its SupportedOperatingFrequency
 * override returns that same list object rather than a copy. The display name is never stored: it
 * is looked up from ProtocolName through CommonHelper on every read. The receiver sensitivity list
 * starts empty and is exposed by reference, so any entries in it are added by callers.
 */
using System.Collections.Generic;
using System.Resources;
using TORTARIX.Models;
using TORTARIX.Core.ResourceManagement;
using TORTARIX.Resources;

namespace TORTARIX.Helpers
{
    /// <summary>
    /// Abstract base for wireless protocols; ProtocolName comes from Protocol and is overridden by
    /// each subclass below, and every subclass must also supply SupportedOperatingFrequency.
    /// </summary>
    public abstract class WirelessProtocol: Protocol
    {
        /// <summary>
        /// These constants hold the exact names of the ProtocolName and ProtocolDisplayName
        /// properties, so code that refers to those properties by string can use one shared value.
        /// </summary>
        public const string ProtocolNamePropName = "ProtocolName";
        public const string ProtocolDisplayNamePropName = "ProtocolDisplayName";

        /// <summary>
        /// Created per instance by the field initializer, so two protocol objects never share this
        /// list; nothing in this file adds to it.
        /// </summary>
        private List<ReceiverSensitivityModel> _receiverSensitivitySupported = new List<ReceiverSensitivityModel>();
        /// <summary>
        /// Returns the live list, not a copy, so adding or removing entries through this property
        /// changes this protocol object's own state.
        /// </summary>
        public List<ReceiverSensitivityModel> ReceiverSensitivitySupported
        {
            get
            {
                return _receiverSensitivitySupported;
            }
        }

        /// <summary>
        /// Backs the overrides below; field initializers run before any derived constructor body,
        /// so the list already exists when those constructors call Add. Being public, it can also
        /// be modified directly from outside.
        /// </summary>
        public List<string> _supportedOperatingFrequency = new List<string>();
        /// <summary>
        /// Abstract, so each subclass must provide the getter; every subclass here returns
        /// _supportedOperatingFrequency itself, holding the single key its constructor added.
        /// </summary>
        public abstract List<string> SupportedOperatingFrequency
        {
            get;
        }

        /// <summary>
        /// Recomputed on each read from ProtocolName, so it always follows the subclass override;
        /// nothing is cached.
        /// </summary>
        public string ProtocolDisplayName
        {
            get
            {
                return CommonHelper.GetProtocolDisplayText(ProtocolName);
            }
        }

    }

    /// <summary>
    /// Reports the name "WIHART" with the single band key FREQ_2_4_GHz.
    /// </summary>
    public class Protocol_WiHart: WirelessProtocol
    {
        public Protocol_WiHart()
        {
            // Each new instance adds the key once to its own fresh list, so creating many objects
            // does not pile up duplicate keys.
            _supportedOperatingFrequency.Add("FREQ_2_4_GHz");
        }
        public override string ProtocolName { get { return "WIHART"; } }

        public override List<string> SupportedOperatingFrequency
        {
            get
            {
                // Hands back the list object itself; a caller that adds a band here changes what
                // this instance reports from then on.
                return _supportedOperatingFrequency;
            }
        }
    }

    /// <summary>
    /// One of two protocols in this file, with 802.11n, whose list holds FREQ_5_GHz instead of a
    /// 2.4 GHz key.
    /// </summary>
    public class Protocol_802_11_a : WirelessProtocol
    {
        public Protocol_802_11_a()
        {
            _supportedOperatingFrequency.Add("FREQ_5_GHz");
        }
        public override string ProtocolName { get { return "802.11a"; } }

        public override List<string> SupportedOperatingFrequency
        {
            get
            {
                return _supportedOperatingFrequency;
            }
        }
    }

    public class Protocol_802_11_b : WirelessProtocol
    {
        public Protocol_802_11_b()
        {
            _supportedOperatingFrequency.Add("FREQ_2_4_GHz");
        }
        public override string ProtocolName { get { return "802.11b"; } }

        public override List<string> SupportedOperatingFrequency
        {
            get
            {
                return _supportedOperatingFrequency;
            }
        }
    }

    public class Protocol_802_11_g : WirelessProtocol
    {
        public Protocol_802_11_g()
        {
            _supportedOperatingFrequency.Add("FREQ_2_4_GHz");
        }
        public override string ProtocolName { get { return "802.11g"; } }

        public override List<string> SupportedOperatingFrequency {
            get 
            {
                return _supportedOperatingFrequency;
            }        
        }
    }

    public class Protocol_802_11_n : WirelessProtocol
    {
        public Protocol_802_11_n()
        {
            _supportedOperatingFrequency.Add("FREQ_5_GHz");
        }
        public override string ProtocolName { get { return "802.11n"; } }

        public override List<string> SupportedOperatingFrequency
        {
            get
            {
                return _supportedOperatingFrequency;
            }
        }
    }

    /// <summary>
    /// Part of the 900 MHz group: this class and the TWU900, TWB900, TWBPM900 and TWS900 classes
    /// each register only FREQ_900_MHz.
    /// </summary>
    public class Protocol_Twe_900 : WirelessProtocol
    {
        public Protocol_Twe_900()
        {
            _supportedOperatingFrequency.Add("FREQ_900_MHz");
        }
        public override string ProtocolName { get { return "TWE900"; } }

        public override List<string> SupportedOperatingFrequency
        {
            get
            {
                return _supportedOperatingFrequency;
            }
        }
    }

    public class Protocol_Twe_2400 : WirelessProtocol
    {
        public Protocol_Twe_2400()
        {
            _supportedOperatingFrequency.Add("FREQ_2_4_GHz");
        }
        public override string ProtocolName { get { return "TWE2400"; } }

        public override List<string> SupportedOperatingFrequency
        {
            get
            {
                return _supportedOperatingFrequency;
            }
        }
    }

    public class Protocol_Bluetooth : WirelessProtocol
    {
        public Protocol_Bluetooth()
        {
            _supportedOperatingFrequency.Add("FREQ_2_4_GHz");
        }
        public override string ProtocolName { get { return "Bluetooth"; } }

        public override List<string> SupportedOperatingFrequency
        {
            get
            {
                return _supportedOperatingFrequency;
            }
        }
    }

    public class Protocol_Bluetooth_Io : WirelessProtocol
    {
        public Protocol_Bluetooth_Io()
        {
            _supportedOperatingFrequency.Add("FREQ_2_4_GHz");
        }
        public override string ProtocolName { get { return "Bluetooth-IO"; } }

        public override List<string> SupportedOperatingFrequency
        {
            get
            {
                return _supportedOperatingFrequency;
            }
        }
    }

    
    public class Protocol_Bluetooth_Io_Point_to_Point : WirelessProtocol
    {
        public Protocol_Bluetooth_Io_Point_to_Point()
        {
            _supportedOperatingFrequency.Add("FREQ_2_4_GHz");
        }
        /// <summary>
        /// The name string is passed unchanged to the display-text lookup in the base, with its
        /// casing kept as written, unlike the mixed-case "Bluetooth-IO" above.
        /// </summary>
        public override string ProtocolName { get { return "BLUETOOTH-IO-Point-to-Point"; } }

        public override List<string> SupportedOperatingFrequency
        {
            get
            {
                return _supportedOperatingFrequency;
            }
        }
    }

    public class Protocol_Twu_900 : WirelessProtocol
    {
        public Protocol_Twu_900()
        {
            _supportedOperatingFrequency.Add("FREQ_900_MHz");
        }
        public override string ProtocolName { get { return "TWU900"; } }

        public override List<string> SupportedOperatingFrequency
        {
            get
            {
                return _supportedOperatingFrequency;
            }
        }
    }

    public class Protocol_Twb_900 : WirelessProtocol
    {
        public Protocol_Twb_900()
        {
            _supportedOperatingFrequency.Add("FREQ_900_MHz");
        }
        public override string ProtocolName { get { return "TWB900"; } }

        public override List<string> SupportedOperatingFrequency
        {
            get
            {
                return _supportedOperatingFrequency;
            }
        }
    }
    public class Protocol_Twbpm_900 : WirelessProtocol
    {
        public Protocol_Twbpm_900()
        {
            _supportedOperatingFrequency.Add("FREQ_900_MHz");
        }
        public override string ProtocolName { get { return "TWBPM900"; } }

        public override List<string> SupportedOperatingFrequency
        {
            get
            {
                return _supportedOperatingFrequency;
            }
        }
    }
    public class Protocol_Tws_900 : WirelessProtocol
    {
        public Protocol_Tws_900()
        {
            _supportedOperatingFrequency.Add("FREQ_900_MHz");
        }
        public override string ProtocolName { get { return "TWS900"; } }

        public override List<string> SupportedOperatingFrequency
        {
            get
            {
                return _supportedOperatingFrequency;
            }
        }
    }
    public class Protocol_Bluetooth_2_1_DER : WirelessProtocol
    {
        public Protocol_Bluetooth_2_1_DER()
        {
            _supportedOperatingFrequency.Add("FREQ_2_4_GHz");
        }
        /// <summary>
        /// The spaces and plus sign are part of the name and reach the display-text lookup exactly
        /// as written.
        /// </summary>
        public override string ProtocolName { get { return "BLUETOOTH 2.1 + DER"; } }

        public override List<string> SupportedOperatingFrequency
        {
            get
            {
                return _supportedOperatingFrequency;
            }
        }
    }
}
