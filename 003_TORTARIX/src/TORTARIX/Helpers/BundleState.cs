namespace TORTARIX.Helpers
{
    /// <summary>
    /// Results of reading the Config.wnpdb bundle, as <see cref="ConfigurationHelper.ReadConfigurationFile"/> returns them.
    /// </summary>
    public enum BundleState : byte
    {
        Success = ConfigurationHelper.FILE_OPEN_SUCCESS,
        FileCurrupt = ConfigurationHelper.FILE_CURRUPT,
        NoDatabaseExists = 0x07
    }
}
