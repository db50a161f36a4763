/*
 * Creates a protocol object from a protocol name. The abstract factory declares the lookup, and
 * the wireless factory answers it with a switch on the exact name, building a new instance on
 * every call. Names it does not recognise come back as null, so callers must check the result
 * before using it.
 */
namespace TORTARIX.Helpers
{
    /// <summary>
    /// Factory class to support different wireless protocols.
    /// </summary>
    public abstract class ProtocolFactory
    {
        #region Methods
        /// <summary>
        /// Implementations return the protocol that matches the given name, or whatever they choose
        /// for unknown names; the wireless factory below returns null.
        /// </summary>
        public abstract Protocol GetProtocol(string protocolName);
        #endregion
    }
    
    /// <summary>
    /// Concrete factory class to implement Wireless protocols.
    /// </summary>
    public class WirelessProtocolFactory : ProtocolFactory
    {
        #region Methods
        public override Protocol GetProtocol(string protocolName)
        {
            // Stays null when no case matches, so an unknown name or a null protocolName gives
            // null back.
            WirelessProtocol protocol = null;

            // Matching is exact and case-sensitive, so "Bluetooth" matches but "BLUETOOTH" does
            // not. The spelling of each case label must match what callers pass in, for example
            // "WIHART" in capitals and "Bluetooth-IO" in mixed case.
            switch (protocolName)
            {
                case "WIHART":
                    protocol = new Protocol_WiHart();
                    break;
                case "802.11a":
                    protocol = new Protocol_802_11_a();
                    break;
                case "802.11b":
                    protocol = new Protocol_802_11_b();
                    break;

                case "802.11g":
                    protocol = new Protocol_802_11_g();
                    break;

                case "802.11n":
                    protocol = new Protocol_802_11_n();
                    break;

                case "TWE900":
                    protocol = new Protocol_Twe_900();
                    break;

                case "TWE2400":
                    protocol = new Protocol_Twe_2400();
                    break;

                case "Bluetooth":
                    protocol = new Protocol_Bluetooth();
                    break;

                case "Bluetooth-IO":
                    protocol = new Protocol_Bluetooth_Io();
                    break;

                case "BLUETOOTH-IO-Point-to-Point":
                    protocol = new Protocol_Bluetooth_Io_Point_to_Point();
                    break;

                case "BLUETOOTH 2.1 + DER":
                    protocol = new Protocol_Bluetooth_2_1_DER();
                    break;

                case "TWB900":
                    protocol = new Protocol_Twb_900();
                    break;

                case "TWBPM900":
                    protocol = new Protocol_Twbpm_900();
                    break;

                case "TWS900":
                    protocol = new Protocol_Tws_900();
                    break;

                case "TWU900":
                    protocol = new Protocol_Twu_900();
                    break;

            }

            // Each result is typed as WirelessProtocol here and widened to Protocol for the
            // caller.
            return protocol;
        }
        #endregion
    }
}
