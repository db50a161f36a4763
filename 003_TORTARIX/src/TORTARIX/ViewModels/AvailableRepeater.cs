/*
 * Pairs a repeater's device name with its radio key.
 */
namespace TORTARIX.ViewModels
{
    class AvailableRepeater
    {
        public string DeviceName { get; set; }
        public string RadioKey { get; set; }
    }
}
