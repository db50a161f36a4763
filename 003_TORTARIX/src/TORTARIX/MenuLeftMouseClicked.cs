namespace TORTARIX
{
    /// <summary>
    /// MenuLeftMouseClicked is an Event Delegate 
    /// </summary>
    public delegate void MenuLeftMouseClicked();
}
