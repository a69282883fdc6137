/*
 * Static helpers for file names and files: they split a path into its name and extension, format
 * sizes for display, replace characters that are not allowed in file names, read a file through
 * MFFSFileSystem as Base64, and find files in a directory whose name matches without regard to
 * case. The case-insensitive lookup is built on the name and extension helpers, so it compares the
 * base name and the extension separately.
 */
using System.Text;
using ObbeNex.AcrIOReplacement;

namespace ObbeNex.Base;

public static class CFileHelper
{
    /// <summary>
    /// The directory part is removed first, so dots in folder names are ignored. For example
    /// "dir.v1/report" gives "report", and "x.tar.gz" gives "x.tar".
    /// </summary>
    public static string GetFilenameWithoutExtension(string _name)
    {
        string NameOhneVerzeichnis = GetFilename(_name);
        if (NameOhneVerzeichnis == null)
            return NameOhneVerzeichnis;

        int Index = NameOhneVerzeichnis.LastIndexOf('.'); ;

        if (Index < 0)
            return NameOhneVerzeichnis;

        return NameOhneVerzeichnis.Substring(0, Index);
    }

    /// <summary>
    /// Returns the text after the last dot, without the dot, and returns "" for null or when there
    /// is no dot. For example "x.tar.gz" gives "gz".
    /// </summary>
    public static string GetExtension(string name)
    {
        if (name == null)
            return "";

        int Index = name.LastIndexOf('.'); ;

        if (Index < 0)
            return "";

        return name.Substring(Index + 1);
    }

    /// <summary>
    /// Both '\\' and '/' count as separators. A null name gives null, and a name with no separator
    /// comes back unchanged.
    /// </summary>
    public static string GetFilename(string name)
    {
        if (name == null)
            return name;

        //FileDisplayName=/Storage/emulated/0/00000000754d0002/Projekte/SauberesProjekt1.json;
        int Index = name.LastIndexOfAny(new char[] { '\\', '/' });
        if (Index < 0)
            return name;

        // For "a/b" the length is 3 and the index is 1, so Size is 1 and the result is "b". A
        // trailing separator, as in "a/", gives Size 0 and so "".
        int Size = name.Length - Index - 1;
        if (Size <= 0)
            return "";

        return name.Substring(Index + 1, Size);
    }


    /// <summary>
    /// The limits are strictly greater-than, so 1024 gives "1024 B" and 1536 gives "1.5 kB" (two
    /// decimals in the local format). Each larger unit needs more than its exact power of 1024.
    /// </summary>
    public static string GetFileSizeText(long FileSize)
    {
        if (FileSize > (1024 * 1024 * 1024))
            return String.Format("{0} GB", CCommon.FormatLocale((double)FileSize / (1024 * 1024 * 1024), 2, true));

        if (FileSize > (1024 * 1024))
            return String.Format("{0} MB", CCommon.FormatLocale((double)FileSize / (1024 * 1024), 2, true));

        if (FileSize > 1024)
            return String.Format("{0} kB", CCommon.FormatLocale((double)FileSize / 1024.0, 2, true));

        return String.Format("{0} B", FileSize);
    }

    static string GetFalscheZeichenFuerDateinamen()
    {
        char[] List = System.IO.Path.GetInvalidPathChars();

        // The list starts with the Windows reserved file-name characters. The platform's invalid
        // path characters are then appended, each one only if it is not already there.
        StringBuilder sb = new StringBuilder("\\/:*?\"<>|");

        foreach (char c in List)
        {
            if (!sb.ToString().Contains(c))
            {
                sb.Append(c);
            }
        }

        return sb.ToString();
    }

    /// <summary>
    /// Lazy builds the forbidden-character string once, on first access, and reuses it after that.
    /// </summary>
    static Lazy<string> _FalscheZeichenFuerDateinamen = new Lazy<string>(GetFalscheZeichenFuerDateinamen);

    public static String FalscheZeichenFuerDateinamen
    {
        get { return _FalscheZeichenFuerDateinamen.Value; }
    }

    /// <summary>
    /// Blank or null input gives an error and is left unchanged. Otherwise each forbidden character
    /// is replaced by '_', so "a:b" becomes "a_b". If anything was replaced, Filename is updated
    /// through ref and an error is still returned, so the caller can show the corrected name. OK is
    /// returned only for input that was already valid.
    /// </summary>
    public static CSuccessResult IsCorrectFileName(ref String Filename)
    {
        char[] List = System.IO.Path.GetInvalidPathChars();

        if(String.IsNullOrWhiteSpace(Filename))
        {
            return CSuccessResult.Fehler("Bitte geben Sie einen Projektnamen ein.");
        }


        StringBuilder sb = new StringBuilder();
        Boolean bChanged=false;

        for (int i = 0; i < Filename.Length; i++)
        {
            char c = Filename[i];

            
            if (FalscheZeichenFuerDateinamen.Contains(c))
            {
                bChanged = true;
                sb.Append('_');
              
            }
            else
            {
                sb.Append(c);
            }
        }

        if(!bChanged)
            return CSuccessResult.OK(null);


        Filename = sb.ToString();


        return CSuccessResult.Fehler("Bitte geben Sie einen korrekten Dateinamen ein!");
    }


    /// <summary>
    /// A missing file returns false with both outputs left as "". The extension is taken from the
    /// name as given, not from the file's contents.
    /// </summary>
    public static Boolean GetFileContentAsBase64(string Filename, out String Base64, out String Extension)
    {
        Base64 = "";
        Extension = "";

        MFFSFile SourceFile = MFFSFileSystem.GetFile(Filename);
        if (!SourceFile.Exists)
            return false;

        Extension = GetExtension(Filename);

        using (Stream SourceStream = SourceFile.OpenRead())
        {
            using (MemoryStream saveStream = new MemoryStream())
            {
                // The whole file is copied into memory before encoding, so memory use grows with
                // the file size.
                SourceStream.CopyTo(saveStream);
                byte[] arrData = saveStream.ToArray();
                Base64 = Convert.ToBase64String(arrData);
                return true;
            }
        }
    }

    /// <summary>
    /// A file matches only when its extension and its base name are both equal to Filename's,
    /// ignoring case. Matches are appended to FoundFiles, which is not cleared first.
    /// </summary>
    public static void GetAllFilesMitGleicherGrossKleinschreibung(MFFSDirectory folder, string Filename, List<MFFSFile> FoundFiles)
    {
        string FilenameExtension = GetExtension(Filename);
        string FilenameOhneExtension = GetFilenameWithoutExtension(Filename);


        foreach (MFFSFile file in folder.Files)
        {
            if ((CCompare.CompareNoCase(FilenameExtension, GetExtension(file.Name)) != 0) ||
                (CCompare.CompareNoCase(FilenameOhneExtension, GetFilenameWithoutExtension(file.Name)) != 0))
            {
                continue;
            }
            FoundFiles.Add(file);
        }
    }

    
    public static MFFSFile GetFileWennEindeutigGrossKleinschreibung(MFFSDirectory folder, string Filename)
    {
        List<MFFSFile> FoundFiles = new List<MFFSFile>();
        GetAllFilesMitGleicherGrossKleinschreibung(folder, Filename, FoundFiles);

        // A file is returned only for exactly one match. No match, or several files that differ
        // only in case, gives null.
        if (FoundFiles.Count == 1)
            return FoundFiles[0];

        return null;
    }
}
