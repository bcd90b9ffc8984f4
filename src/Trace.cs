namespace SelvatroToCivil3DIEPlugin
{
    /// <summary>
    /// The plugin's trace. Each message is one line through System.Diagnostics.Trace, so whatever
    /// listener the caller has gets it.
    /// </summary>
    public static class Trace
    {
        public static void Message(string message)
        {
            System.Diagnostics.Trace.WriteLine(message);
        }
    }
}
