/*
 * Keeps each line logged through the static Logger.LogEvent from construction until Dispose. Text
 * and Add share one lock, so lines may arrive while Text is read.
 */
using ChocalateTruffleDAL;

namespace ChocolateTruffle.Tests
{
    /// <summary>Collects what the program logs while a test runs.</summary>
    public sealed class LogCapture : IDisposable
    {
        private readonly List<string> lines = new();

        public LogCapture()
        {
            Logger.LogEvent += Add;
        }

        public string Text
        {
            get
            {
                lock (lines)
                {
                    return string.Join("\n", lines);
                }
            }
        }

        private void Add(string line)
        {
            lock (lines)
            {
                lines.Add(line);
            }
        }

        /// <summary>
        /// Without Dispose, the handler stays attached to the static event.
        /// </summary>
        public void Dispose() => Logger.LogEvent -= Add;
    }
}
