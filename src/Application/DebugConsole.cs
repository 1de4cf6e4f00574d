namespace zalsaRel.SignInApp.WebApp.Application
{
    /// <summary>
    /// Writes diagnostics to the browser console.
    /// </summary>
    public static class DebugConsole
    {
        public static void WriteLine(string message)
        {
            Console.WriteLine(message);
        }

        public static void WriteError(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }
}
