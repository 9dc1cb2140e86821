namespace TalvaLio.Views
{
    /// <summary>
    /// Put in a control's Tag: the popup host leaves that key to the control.
    /// </summary>
    public enum StealHotKey
    {
        Enter,
    }
}
