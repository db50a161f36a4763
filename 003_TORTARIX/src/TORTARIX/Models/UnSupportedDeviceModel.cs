namespace TORTARIX.Models
{
    /// <summary>
    /// A device of an opened project whose model the catalogue does not hold.
    /// </summary>
    public class UnSupportedDeviceModel
    {
        public int ID { get; set; }

        public string Name { get; set; }
    }
}
