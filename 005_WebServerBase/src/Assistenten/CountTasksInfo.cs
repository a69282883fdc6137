/*
 * Counters for the data-update tasks by state: running, waiting, failed, metered and switched off.
 * The main update page shows its back button only when CountRunning is zero.
 */
using ObbeNex.Base;
using WebServerBase.Datenaktualisierung;

namespace WebServerBase.Assistenten
{
    public class CountTasksInfo
    {
        public int CountRunning;
        public int CountWartend;
        public int CountFehler;
        public int CountMetered;
        public int CountAusgeschaltet;

        public CountTasksInfo()
        {
            Reset();
        }

        /// <summary>
        /// Zeroes all five counters, so a count can be rebuilt from scratch.
        /// </summary>
        internal void Reset()
        {
            CountRunning = 0;
            CountWartend = 0;
            CountFehler = 0;
            CountMetered = 0;
            CountAusgeschaltet = 0;
        }
    }
}
