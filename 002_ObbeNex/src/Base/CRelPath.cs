/*
 * Stores a file location as a relative path string plus an integer key that names its base
 * directory, both as XML data values that can be added to a parent element. A full path is split
 * by trying the known base directories in turn until one contains the file. The full path is
 * rebuilt by joining the base directory of the stored key with the relative part. Key 0 has no
 * base directory, so its string is used as an absolute path. The base directory table is static
 * and built once on first use.
 */
namespace ObbeNex.Base
{
    using System;
    using System.Collections.Generic;
    using ObbeNex.AcrIOReplacement;
    using ObbeNex.XMLHelper;

    public class CRelPath
    {
        /// <summary>
        /// These keys are stored in XML, so their numbers must stay stable; 0 is never put in the
        /// directory table.
        /// </summary>
        private const int RelPath_GlobalDir = 0;
        private const int RelPath_FileSystem_AppData = 1;
        private const int RelPath_FileSystem_Public = 2;
        private const int RelPath_FileSystem_Temp = 3;
        private const int RelPath_FileSystem_Cache = 4;           // das ist globales CachedataDir
        private const int RelPath_FileSystem_MainDirFotos = 5;    // muss kein eigener DataRootPath sein

        private XmlElementDataValueString m_RelPath = null;
        private XmlElementDataValueInteger m_RelPathTyp = null;


        /// <summary>
        /// Built on first access from the AppData, Public and Temp directories, plus MainDirFotos
        /// when it is present and the cache when it exists. A key missing from the table makes
        /// GetFullname fall back to the raw string.
        /// </summary>
        private static Dictionary<int, MFFSDirectory> _DirDict = null;
        private static Dictionary<int, MFFSDirectory> m_DirDict
        {
            get
            {
                if (_DirDict == null)
                {
                    _DirDict = new Dictionary<int, MFFSDirectory>();
                    _DirDict[RelPath_FileSystem_AppData] =   MFFSFileSystem.Current.AppData;
                    _DirDict[RelPath_FileSystem_Public] =   MFFSFileSystem.Current.Public;         
                    _DirDict[RelPath_FileSystem_Temp] =   MFFSFileSystem.Current.Temp;
                    if (MFFSFileSystem.Current.MainDirFotos !=null)
                    {
                        _DirDict[RelPath_FileSystem_MainDirFotos] = MFFSFileSystem.Current.MainDirFotos;
                    }
                    // The cache is looked for as a "LocalCache" sibling of AppData: an AppData
                    // whose parent is "/x" gives "/x/LocalCache". If it does not exist or any step
                    // throws, key 4 stays unregistered.
                    try
                    {
                        // hoffentlcih immer auf MacOS/iOS/AppData (Siehe Android::FileSystem.CacheDirectory)
                        string CacheDirPath = MFFSFileSystem.Current.AppData.Parent.FullName;
                        CPathHelper.AnhaengenDirEnde(ref CacheDirPath);
                        CacheDirPath += "LocalCache";
                        MFFSDirectory CacheDir = MFFSFileSystem.GetDirectory(CacheDirPath);
                        if (CacheDir.Exists)
                        {
                            _DirDict[RelPath_FileSystem_Cache] = CacheDir;
                        }
                    }
                    catch (Exception)
                    {
                    }

                }
                return _DirDict;
            }
        }

        public CRelPath(string _XmlNameRelPath, string _XmlNameRelPathTyp)
        {
            m_RelPath = new XmlElementDataValueString(_XmlNameRelPath);
            m_RelPathTyp = new XmlElementDataValueInteger(_XmlNameRelPathTyp);
        }

        public void AddXmlElement(XmlElementComplexData Parent, bool bSave, int Version)
        {
            Parent.AddXmlElement(m_RelPath);
            Parent.AddXmlElement(m_RelPathTyp);
        }

        public void CopyFrom(CRelPath Other)
        {
            // Copying onto itself does nothing; copying from null resets to an empty path with key
            // 0.
            if (this == Other)
            {
                return;
            }

            if (Other == null)
            {
                m_RelPath.Value = "";
                m_RelPathTyp.Value = RelPath_GlobalDir;
                return;
            }

            m_RelPath.Value = Other.m_RelPath.Value;
            m_RelPathTyp.Value = Other.m_RelPathTyp.Value;
        }

        public bool Match(string Suchbegriff)
        {
            if (CCommon.Contains(m_RelPath.Value, Suchbegriff))
            {
                return true;
            }
            return false;
        }


        public static string ConvertRelSubDirInAppDataPathToFullPath(MFFSDirectory BaseDir, string RelPath)
        {
            // An empty or whitespace relative path comes back unchanged and is not resolved to the
            // base directory itself.
            if (string.IsNullOrWhiteSpace(RelPath))
            {
                return RelPath;
            }
            string BaseDirStr = BaseDir.FullName;
            CPathHelper.AnhaengenDirEnde(ref BaseDirStr);
            return BaseDirStr + RelPath;
        }

        /// <summary>
        /// Climbs from the file's directory towards the root, prefixing each directory name to
        /// SubDir. It stops when BaseDir plus SubDir plus the file name is an existing file whose
        /// path equals the file's own path exactly (ordinal, case-sensitive). Example for base "/r"
        /// and file "/r/x/y/f": the candidates are "/r/f", then "/r/y/f", then "/r/x/y/f", which
        /// matches and returns "x/y/f". Returns null when a directory on the way does not exist.
        /// </summary>
        private static string ConvertToRelSubDirInAppDataPath_H(MFFSDirectory BaseDir, string SubDir, MFFSDirectory Dir, MFFSFile File)
        {
            System.Text.StringBuilder GeprueftesDirectory = new System.Text.StringBuilder(BaseDir.FullName);
            CPathHelper.AnhaengenDirEnde(GeprueftesDirectory);

            if (!string.IsNullOrWhiteSpace(SubDir))
            {
                CPathHelper.AnhaengenDirEnde(ref SubDir);
            }

            GeprueftesDirectory.Append(SubDir);
            GeprueftesDirectory.Append(File.Name);

            string FilePfad = File.Directory.FullName;
            CPathHelper.AnhaengenDirEnde(ref FilePfad);
            FilePfad += File.Name;

            // Equality requires the file's path to begin with the base path plus '/', so a base
            // that is not a string prefix never matches, even if a file of the same name exists
            // there.
            if (MFFSFileSystem.GetFile(GeprueftesDirectory.ToString()).Exists
                && string.Equals(GeprueftesDirectory.ToString(), FilePfad, StringComparison.Ordinal))
            {
                return SubDir + File.Name;
            }
            if (!Dir.Exists)
            {
                return null;
            }
            string BaseDirStr = Dir.Name;
            CPathHelper.AnhaengenDirEnde(ref BaseDirStr);
            BaseDirStr += SubDir;

            return ConvertToRelSubDirInAppDataPath_H(BaseDir, BaseDirStr, Dir.Parent, File);
        }

        private static string ConvertToRelSubDirInAppDataPath_H(MFFSDirectory BaseDir, MFFSFile File)
        {
            // Any exception during the climb yields null, which InitFromFullPath treats as "not
            // under this base".
            try
            {
                return ConvertToRelSubDirInAppDataPath_H(BaseDir, "", File.Directory, File);
            }
            catch (Exception)
            {

            }
            return null;
        }

        public void InitFromFullPath(string FullPath)
        {
            string Fehlermeldung = "";
            if (InitFromFullPath(FullPath, ref Fehlermeldung))
            {
                return;
            }
            PlattformSpecific.NotificationImpl.CNotificator.DoShowToast(Fehlermeldung);
        }


        public bool InitFromFullPath(string FullPath, ref string Fehlermeldung)
        {
            MFFSFile File = MFFSFileSystem.GetFile(FullPath);
            // The first base in enumeration order that yields a non-empty relative path wins, and
            // its key is stored with it.
            foreach (KeyValuePair<int, MFFSDirectory> Base in m_DirDict)
            {
                string RelPath = ConvertToRelSubDirInAppDataPath_H(Base.Value, File);
                if (!string.IsNullOrWhiteSpace(RelPath))
                {
                    m_RelPath.Value = RelPath;
                    m_RelPathTyp.Value = Base.Key;
                    return true;
                }
            }
            // Assert
            CObject.ASSERT(false);

            Fehlermeldung = "Interner Fehler: "+FullPath+" startet nicht mit einem der möglichen App-Dir";
            CObject.TraceRelease("{0}", Fehlermeldung);
            m_RelPath.Value = FullPath;
            m_RelPathTyp.Value = RelPath_GlobalDir;
            return false;
        }

        public String GetFullname()
        {

            MFFSDirectory BaseDir = null;
            // TryGetValue leaves BaseDir null for key 0 or an unregistered key, so the stored
            // string is returned as it is.
            m_DirDict.TryGetValue(m_RelPathTyp.Value, out BaseDir);
            if (BaseDir != null)
            {
                return ConvertRelSubDirInAppDataPathToFullPath(BaseDir, m_RelPath.Value);
            }
            return m_RelPath.Value;
        }

        public String GetRelName()
        {
            return m_RelPath.Value;
        }

        private void InitRelPat(string SubDir, string Filename, int Type)
        {
            // The key is stored before the lookup, so an unregistered key changes the key but
            // keeps the old relative path.
            m_RelPathTyp.Value = Type;

            MFFSDirectory DataRootPath;
            if (!m_DirDict.TryGetValue(Type, out DataRootPath))
            {
                // Fehler
                return;
            }
            DataRootPath.CreateSubdirectory(SubDir);
            string SubDirRelativZuAppDataDir = SubDir;
            // With an empty SubDir no separator is appended, so the relative path is just
            // Filename.
            CPathHelper.AnhaengenDirEnde(ref SubDirRelativZuAppDataDir);
            m_RelPath.Value = SubDirRelativZuAppDataDir + Filename;
        }

        public void InitRelPath_AppData(string SubDir, string Filename)
        {
            InitRelPat(SubDir, Filename, RelPath_FileSystem_AppData);
        }

        public bool IsEqual(CRelPath Other)
        {
            if (this == Other)
            {
                return true;
            }

            // Two paths are equal only when both the relative string and the key match, so the
            // same file under two keys counts as different.
            if (CCompare.Compare(m_RelPath, Other.m_RelPath) != 0)
            {
                return false;
            }
            if (CCompare.Compare(m_RelPathTyp, Other.m_RelPathTyp) != 0)
            {
                return false;
            }
            return true;
        }

        public void InitFromFullGlobalPath(string GlobalFilename)
        {
            m_RelPath.Value = GlobalFilename;
            m_RelPathTyp.Value = RelPath_GlobalDir;
        }
    }
}
