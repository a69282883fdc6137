/*
 * Keeps one lazily created, shared set of directory roots, built from the MAUI app data directory
 * and a platform-specific external storage path. AppData, Public and Temp all wrap the same app
 * data path, so files placed in any of them end up in one folder. Current builds the instance on
 * first read. After that, the roots stay fixed until Reset replaces the Lazy, and the next read of
 * Current rebuilds them.
 */
using Microsoft.Maui.Storage;
using Microsoft.Maui.Controls;

namespace ObbeNex.AcrIOReplacement;

public class MFFSFileSystem
{
    public static MFFSFileSystem Current
    {
        get
        {
            return _Current.Value; ;
        }
    }

    public MFFSDirectory AppData = new MFFSDirectory(GetFullPath_AppData());
    public MFFSDirectory Public = new MFFSDirectory(GetFullPath_Public());
    public MFFSDirectory Temp = new MFFSDirectory(GetFullPath_Temp());
    /// <summary>
    /// Read once, when the instance is built. It is null when the external storage path is null or
    /// empty, so callers must check it before use.
    /// </summary>
    public MFFSDirectory MainDirFotos= GetMainDirFotos();
    private MFFSFileSystem()
    {
    }

    public static void Reset()
    {
        // Callers that already hold the old instance, or its directories, keep those. Only later
        // reads of Current see the rebuilt roots.
        _Current = new Lazy<MFFSFileSystem>(() => { return new MFFSFileSystem (); });
    }

    private static string GetFullPath_AppData()
    {
        return FileSystem.Current.AppDataDirectory;
    }

    private static MFFSDirectory? GetMainDirFotos()
    {
        string s = GetFullPath_MainDirFotos();
        if (!string.IsNullOrEmpty(s))
        {
            return new MFFSDirectory(s);
        }
        return null;
    }
    private static string? GetFullPath_MainDirFotos()
    {
        return PlattformSpecific.CPlattformSpecific.m_strDirExternalStorage;
    }
    private static string GetFullPath_Public()
    {
        return GetFullPath_AppData();
    }

    private static string GetFullPath_Temp()
    {
        return GetFullPath_AppData();
    }

    public static MFFSDirectory GetDirectory(string path)
    {
        return new MFFSDirectory(path);
    }

    public static MFFSFile GetFile(string path)
    {
        return new MFFSFile(path);
    }

    private static Lazy<MFFSFileSystem> _Current = new(() => { return new MFFSFileSystem(); });
}
