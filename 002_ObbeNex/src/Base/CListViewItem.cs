/*
 * Provides rows for MAUI list views. A base item raises property change for its background color
 * and routes its colors through overridable getters. A derived item wraps a file or a directory of
 * the AcrIOReplacement file system and computes name, date, size and the directory flag on every
 * read through virtual methods. Static comparers keep directories apart from files and then order
 * by name, date or size. Existence checks, renaming and deletion work from the parent path derived
 * from the wrapped object.
 */
using System.ComponentModel;
using Microsoft.Maui.Graphics;
using ObbeNex.Controls;
using Microsoft.Maui.Controls;
using System.Runtime.CompilerServices;

namespace ObbeNex.Base
{
    public class CListViewItem : IListViewItem, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        public int m_CurIndexInList { get; set; } = -1;
        /// <summary>
        /// Read through the virtual GetTextColor on every access; no PropertyChanged is raised for
        /// it here.
        /// </summary>
        public Color m_TextColor => GetTextColor();


        /// <summary>
        /// The setter stores the value and raises PropertyChanged with "BkColor", but the getter
        /// goes through the virtual GetBkColor, so an override can return something other than what
        /// was set.
        /// </summary>
        public Color BkColor
        {
            get
            {
                return GetBkColor();
            }
            set
            {
                _BkColor = value;
                InvokePropertyChange(PropertyName_ListViewItemBkColor);
            }
        }
        public const string PropertyName_ListViewItemBkColor = "BkColor";
        protected Color _BkColor = Colors.White;

        protected virtual Color GetBkColor()
        {
            return _BkColor;
        }

        public void InvokePropertyChange(string strName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(strName));
        }

        protected virtual Color GetTextColor()
        {
            return MFColors.m_ColorForeground;
        }
    }

    /// <summary>
    /// Wraps a file, a directory or both; when a directory is given, it decides the name and the
    /// directory flag.
    /// </summary>
    public class CListViewItemFile : CListViewItem, IMatchSuchbegriff
    {
        protected AcrIOReplacement.MFFSFile m_File;
        protected AcrIOReplacement.MFFSDirectory m_Directory;

        public string m_Name => GetName();

        public DateTime? m_LastWriteTime => GetLastWriteTime();
        /// <summary>
        /// Checks m_Directory directly rather than m_IsDirectory, so an override of IsDirectory
        /// does not change which name is used.
        /// </summary>
        public virtual string GetName()
        {
            if (m_Directory != null)
            {
                return m_Directory.Name;
            }
            return GetFileName();
        }

        /// <summary>
        /// A null result for a directory item without a directory object can only arise when
        /// IsDirectory is overridden.
        /// </summary>
        protected virtual DateTime? GetLastWriteTime()
        {
            if (m_IsDirectory)
            {
                if (m_Directory != null)
                {
                    return m_Directory.LastWriteTime;
                }
                return null;
            }
            return GetFileLastWriteTime();
        }

        public bool m_IsVisible_FileDate => GetIsVisibleFileDate();

        protected virtual bool GetIsVisibleFileDate()
        {
            return true;
        }
        /// <summary>
        /// Directories report 0, so size sorting and the info text treat them as having no size.
        /// </summary>
        public Int64 m_Length
        {
            get
            {
                if (m_IsDirectory == false)
                {
                    return GetFileLength();
                }
                return 0;
            }
        }

        public bool m_IsDirectory => IsDirectory();

        public AcrIOReplacement.MFFSFile m_IFile => m_File;
        public AcrIOReplacement.MFFSDirectory m_IDirectory => m_Directory;

        protected virtual bool IsDirectory()
        {
            return m_Directory != null;
        }

        protected virtual long GetFileLength()
        {
            return m_File.Length;
        }

        protected virtual string GetFileName()
        {
            return m_File.Name;
        }

        protected virtual DateTime GetFileLastWriteTime()
        {
            return m_File.LastWriteTime;
        }
        public string m_DisplayName => GetDisplayName();

        public virtual string GetDisplayName()
        {
            return m_Name;
        }
        /// <summary>
        /// The single-argument constructors pass null for the other object, so exactly one of
        /// m_File and m_Directory is set.
        /// </summary>
        public CListViewItemFile(AcrIOReplacement.MFFSFile _File) : this(_File, null)
        {
        }

        public CListViewItemFile(AcrIOReplacement.MFFSDirectory _Directory) : this(null, _Directory)
        {
        }

        public CListViewItemFile(AcrIOReplacement.MFFSFile _File, AcrIOReplacement.MFFSDirectory _Directory)
        {
            m_File = _File;
            m_Directory = _Directory;
        }

        /// <summary>
        /// Returns an empty string when there is no time; otherwise only the date, as two-digit
        /// day, two-digit month and four-digit year separated by dots.
        /// </summary>
        public virtual string GetLastWriteTimeToDisplayString()
        {
            if (m_LastWriteTime == null)
            {
                return "";
            }
            return String.Format("{0:dd.MM.yyyy}", m_LastWriteTime.Value);
        }

        /// <summary>
        /// Only the result of GetFilenameWithoutExtension is searched, not the full name.
        /// </summary>
        public virtual bool Match(string Suchbegriff)
        {
            if (CCommon.Contains(CFileHelper.GetFilenameWithoutExtension(m_Name), Suchbegriff))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The bool comparison is negated, so directories and files come out in the reverse of
        /// CCompare's own bool order. The other comparers call this first, so the two kinds never
        /// interleave.
        /// </summary>
        public static int Compare_IsDir(CListViewItemFile lhs, CListViewItemFile rhs)
        {
            int iRet = -CCompare.Compare(lhs.m_IsDirectory, rhs.m_IsDirectory);
            if (iRet != 0)
            {
                return iRet;
            }
            return 0;
        }

        public static int Compare_Name(CListViewItemFile lhs, CListViewItemFile rhs)
        {
            int iRet = Compare_IsDir(lhs, rhs);
            if (iRet != 0)
            {
                return iRet;
            }
            return CCompare.CompareNoCase(lhs.m_Name, rhs.m_Name);
        }

        public static int Compare_Name_AlphabetischNumerisch(CListViewItemFile lhs, CListViewItemFile rhs)
        {
            int iRet = Compare_IsDir(lhs, rhs);
            if (iRet != 0)
            {
                return iRet;
            }
            return CCompare.CompareAlphabetischNumerisch(lhs.m_Name, rhs.m_Name);
        }

        /// <summary>
        /// When either time is missing, the two presence flags are compared, so two items without a
        /// time are equal. Otherwise both times become T_Datum values through InitFrom and are
        /// compared as such.
        /// </summary>
        public static int Compare_LastWriteTimeDate_Base(CListViewItemFile lhs, CListViewItemFile rhs)
        {
            int iRet = Compare_IsDir(lhs, rhs);
            if (iRet != 0)
            {
                return iRet;
            }

            if (lhs.m_LastWriteTime == null || rhs.m_LastWriteTime == null)
            {
                return CCompare.Compare(lhs.m_LastWriteTime != null, rhs.m_LastWriteTime != null);
            }
            
            T_Datum lhsDatum = new T_Datum();
            lhsDatum.InitFrom(lhs.m_LastWriteTime.Value);

            T_Datum rhsDatum = new T_Datum();
            rhsDatum.InitFrom(rhs.m_LastWriteTime.Value);
            return CCompare.Compare(lhsDatum, rhsDatum);
        }

        /// <summary>
        /// Ties on the date fall back to the negated name comparison, so items with equal dates
        /// list their names in reverse order.
        /// </summary>
        public static int Compare_LastWriteTimeDate(CListViewItemFile lhs, CListViewItemFile rhs)
        {
            int iRet = Compare_LastWriteTimeDate_Base(lhs, rhs);
            if (iRet != 0)
            {
                return iRet;
            }
            return -Compare_Name(lhs, rhs);
        }

        public static int Compare_Groesse(CListViewItemFile lhs, CListViewItemFile rhs)
        {
            int iRet = Compare_IsDir(lhs, rhs);
            if (iRet != 0)
            {
                return iRet;
            }
            return CCompare.Compare(lhs.m_Length, rhs.m_Length, 0.001);
        }

        /// <summary>
        /// For a directory, GetRenamedDirName with an empty name yields the parent path, which is
        /// then looked up.
        /// </summary>
        private AcrIOReplacement.MFFSDirectory GetParentDirectoy()
        {
            if (m_File != null)
            {
                return m_File.Directory;
            }
            return AcrIOReplacement.MFFSFileSystem.GetDirectory(GetRenamedDirName(""));
        }

        /// <summary>
        /// Runs synchronously and wraps the answer in a completed task.
        /// </summary>
        public Task<bool> ExistsAsFile(string NewName)
        {
            return Task.FromResult(AcrIOReplacement.MFFSFileSystem.GetDirectory(GetParentDirName()).FileExists(NewName));
        }

        /// <summary>
        /// Contains no await, so it runs to completion synchronously. Directory names are compared
        /// case-insensitively, while the file check leaves matching to FileExists.
        /// </summary>
        public async Task<bool> ExistsAsDirectory(string NewName)
        {
            foreach(AcrIOReplacement.MFFSDirectory Each in AcrIOReplacement.MFFSFileSystem.GetDirectory(GetParentDirName()).GetDirectories(null))
            {
                if (CCompare.CompareNoCase(Each.Name, NewName) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        public async Task<bool> ExistsAsFileOrDirectory(string NewName)
        {
            if (await ExistsAsFile(NewName))
            {
                return true;
            }
            if (await ExistsAsDirectory(NewName))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// For a file, the extension is appended with a dot, so "Plan" and "txt" give "Plan.txt"; a
        /// directory name is returned unchanged.
        /// </summary>
        internal string GetNewName(string NewName, string ExtensionIfIsFile)
        {
            if (m_IsDirectory)
            {
                return NewName;
            }
            return NewName + "." + ExtensionIfIsFile;
        }

        /// <summary>
        /// For a directory, the path is cut at its last slash or backslash, so "/data/a/b" gives
        /// "/data/a". A path with neither separator gives -1, which Substring rejects with an
        /// exception.
        /// </summary>
        private string GetParentDirName()
        {
            if (m_File != null)
            {
                return m_File.Directory.FullName;
            }
            Int32 LastIndex = m_Directory.FullName.LastIndexOfAny(new char[] {'\\', '/'});
            return m_Directory.FullName.Substring(0, LastIndex);
        }
        /// <summary>
        /// The inserted separator is the character the full path has right after the parent part,
        /// so the separator style is kept: "/data/a/b" renamed to "c" gives "/data/a/c". An empty
        /// name returns the parent path itself.
        /// </summary>
        private string GetRenamedDirName(string NewName)
        {
            if (m_Directory == null)
            {
                throw new InvalidOperationException("internal error: GetRenamedDirName called from File and not Directory");
            }
            string ParentDirName = GetParentDirName();
            if (String.IsNullOrEmpty(NewName))
            {
                return ParentDirName;
            }
            return ParentDirName + m_Directory.FullName[ParentDirName.Length] + NewName;
        }

        /// <summary>
        /// For a file, NewName is the complete file name created in the same directory, so it has
        /// to include any extension, as GetNewName produces it; the old file is then moved onto
        /// that path.
        /// </summary>
        public virtual void Rename(string NewName)
        {
            if (m_File != null)
            {
                AcrIOReplacement.MFFSFile CreatedFile = m_File.Directory.CreateFile(NewName);
                m_File.MoveTo(CreatedFile.FullName);
            }
            else
            {
                string NewDirPath = GetRenamedDirName(NewName);
                m_Directory.MoveTo(NewDirPath);
            }
        }

        /// <summary>
        /// Returns the MAUI alert result, which is true when the confirming button is pressed;
        /// directories get a stronger warning and a "Ja, alles" button.
        /// </summary>
        public Task<bool> AskForDelete(Page Parent)
        {
            string Frage = m_IsDirectory ? "Wirklich das Verzeichnis {0} MIT ALLEN Unterverzeichnisen löschen?" : "Wirklich die Datei {0} löschen?";
            string Bestaetigung = m_IsDirectory ? "Ja, alles" : "Ja";
            return Parent.DisplayAlert("Achtung", String.Format(Frage, m_Name), Bestaetigung, "Nein");
        }
        /// <summary>
        /// Deletes without asking; for a directory it calls Delete(true), the case the AskForDelete
        /// prompt announces as including all subdirectories.
        /// </summary>
        public virtual void DeleteOhneAbfrage()
        {
            if (m_File != null)
            {
                m_File.Delete();
            }
            else
            {
                m_Directory.Delete(true);
            }
        }

        public virtual Boolean IsShortInfoText()
        {
            return true;
        }

        /// <summary>
        /// The time is passed twice, once formatted as a date and once as hours and minutes. A
        /// missing time formats as empty text, and directories show the size text for 0.
        /// </summary>
        public virtual string GetFileInfoAsText()
        {
            return String.Format(
                "{0}\nDatum: {1:dd.MM.yyyy}\nUhrzeit: {2:HH:mm}\nGröße: {3}", 
                            m_Name, 
                       m_LastWriteTime, 
                            m_LastWriteTime,
                            CFileHelper.GetFileSizeText(m_Length)
                );
        }
    }
}
