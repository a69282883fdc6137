/*
 * Creates a new empty file named tmp<N>.<extension>, either in a given directory or in a
 * subdirectory of the app data folder, taking N from a process-wide counter.
 */
using ObbeNex.AcrIOReplacement;

namespace ObbeNex.Base
{
    public static class CTempFileHelper
    {
        public static void CreateTempFile(string RelAppDataSubDir, string Extension, out MFFSDirectory TempDir, out string TempFileName, out MFFSFile ResultFile)
        {
            TempDir = MFFSFileSystem.Current.AppData.CreateSubdirectory(RelAppDataSubDir);
            CreateTempFile(Extension, TempDir, out TempFileName, out ResultFile);
        }
        static int LastTempID = 0;
        static int GetNextTempID()
        {
            // Interlocked keeps the numbers distinct across threads. The counter starts at 0, so
            // the first name uses 1.
            return Interlocked.Increment(ref LastTempID);
        }
        public static void CreateTempFile(string Extension, MFFSDirectory TempDir, out string TempFileName, out MFFSFile ResultFile)
        {
            int ItmpName = GetNextTempID();
            TempFileName = "";
            while (true)
            {
                TempFileName = string.Format("tmp{0}.{1}", ItmpName, Extension);
                // If the name already exists, the next number is tried; for example, an existing
                // tmp1.txt leads to tmp2.txt.
                if (!TempDir.FileExists(TempFileName))
                {
                    ResultFile = TempDir.CreateFile(TempFileName);
                    return;
                }
                ItmpName = GetNextTempID();
            }
        }
        public static string CreateTempFile(string Extension, MFFSDirectory TempDir)
        {
            MFFSFile ResultFile;
            string TempFileName;
            CreateTempFile(Extension, TempDir, out TempFileName, out ResultFile);
            return TempFileName;
        }
        public static string CreateTempFile(MFFSDirectory TempDir)
        {
            return CreateTempFile("$$$", TempDir);
        }
    }
}
