namespace TORTARIX
{
    /// <summary>
    /// FileNameTextChanged is an Event Delegate 
    /// </summary>
    /// <param name="FileName">Filename for the open / Save File</param>
    public delegate void FileNameTextChanged(string FileName);
}
