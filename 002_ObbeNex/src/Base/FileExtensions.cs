/*
 * Extension methods return the last write time of files and directories; the file value goes
 * through ToUniversalTime, while the directory value is returned unchanged.
 */
namespace ObbeNex.Base
{
    public static class FileExtensions
    {
        public static DateTime GetLastWriteTimeUTC(this ObbeNex.AcrIOReplacement.MFFSFile value)
        {
            return value.LastWriteTime.ToUniversalTime();
        }
        public static DateTime GetLastWriteTimeUTC(this ObbeNex.AcrIOReplacement.MFFSDirectory value)
        {
            return value.LastWriteTime;
        }
    }
}
