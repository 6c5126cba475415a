namespace Common.Utilities.Tools.Interop
{
    /// <summary>
    /// Window message ids, as the mouse hook reports them.
    /// </summary>
    public enum WindowMessage
    {
        WM_LBUTTONDOWN = 0x0201
    }
}
