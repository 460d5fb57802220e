/*
 * The one log of the program. Log writes the line to the console and raises LogEvent, which
 * MainWindow routes into its status box.
 */
namespace ChocalateTruffleDAL
{
    public static class Logger
    {
        public static event Action<string>? LogEvent;

        public static void Log(string message)
        {
            Console.WriteLine(message);
            LogEvent?.Invoke(message);
        }
    }
}
