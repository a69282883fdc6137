/*
 * Wraps a System.IO DirectoryInfo so callers work with MFFSDirectory and MFFSFile objects. Name,
 * path and time properties read straight through to the wrapped object. Create and Delete then
 * swap in a fresh DirectoryInfo, so Exists and the times match the disk again. Create, Delete and
 * CreateSubdirectory swallow their exceptions. The listing methods trace errors through
 * CObject.TraceDebug and return what they collected. Callers therefore check Exists or an empty
 * result instead of catching exceptions.
 */
using ObbeNex.Base;

namespace ObbeNex.AcrIOReplacement
{
    public class MFFSDirectory : MFFSFileSystemInfo
    {
        private DirectoryInfo m_DirectoryInfo;

        public MFFSDirectory(string _FullPath)
        {
            m_DirectoryInfo = new DirectoryInfo(_FullPath);
        }
        public MFFSDirectory(DirectoryInfo _DirInfo)
        {
            m_DirectoryInfo = _DirInfo;
        }
        public string Name { get { return m_DirectoryInfo.Name; } }

        public string FullName { get { return m_DirectoryInfo.FullName; } }
        public string Extension { get { return m_DirectoryInfo.Extension; } }
        public bool Exists { get { return m_DirectoryInfo.Exists; } }

        public MFFSDirectory Parent { get { return new MFFSDirectory(m_DirectoryInfo.Parent); } }

        /// <summary>
        /// These three return the UTC variants of the DirectoryInfo times, although the property
        /// names do not say so.
        /// </summary>
        public DateTime LastAccessTime { get { return m_DirectoryInfo.LastAccessTimeUtc; } }
        public DateTime LastWriteTime { get { return m_DirectoryInfo.LastWriteTimeUtc; } }
        public DateTime CreationTime { get { return m_DirectoryInfo.CreationTimeUtc; } }

        /// <summary>
        /// Any exception is ignored, so afterwards only Exists tells whether the directory is
        /// there.
        /// </summary>
        public void Create()
        {
            try
            {
                m_DirectoryInfo.Create();
                Refresh();
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// First tries DirectoryInfo.CreateSubdirectory. If that throws, the path is built by hand
        /// from FullName and SubDir and created through Create, which also ignores failure. So the
        /// returned wrapper may name a directory that does not exist.
        /// </summary>
        public MFFSDirectory CreateSubdirectory(string SubDir)
        {
            try
            {
                return new MFFSDirectory(m_DirectoryInfo.CreateSubdirectory(SubDir));
            }
            catch (System.Exception)
            {
            }
            //Fehler bei "a/b":
            string s = m_DirectoryInfo.FullName;
            CPathHelper.AnhaengenDirEnde(ref s);
            CPathHelper.NormiereDir(ref SubDir);
            // Only the first character is checked: one leading m_DirectoryTrenner is removed
            // before SubDir is appended to s.
            if (SubDir.Length > 0 && SubDir[0] == CPathHelper.m_DirectoryTrenner)
            {
                // darf hier nicht sein.
                SubDir = SubDir.Remove(0, 1);
            }
            s += SubDir;
            MFFSDirectory res = new MFFSDirectory(s);
            res.Create();
            return res;
        }
        /// <summary>
        /// A new DirectoryInfo for the same full name drops the cached Exists and time values of
        /// the old one.
        /// </summary>
        public void Refresh()
        {
            m_DirectoryInfo = new DirectoryInfo(m_DirectoryInfo.FullName);
        }
        public void Delete()
        {
            Delete(false);
        }
        /// <summary>
        /// With bRecursive false, DirectoryInfo.Delete fails on a non-empty directory. The
        /// exception is then swallowed and Refresh is skipped.
        /// </summary>
        public void Delete(bool bRecursive)
        {
            try
            {
                m_DirectoryInfo.Delete(bRecursive);
                Refresh();
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Only constructs an MFFSFile for FullName plus strFileName. GetFile and FileExists reuse
        /// it, so FileExists checks exactly that path.
        /// </summary>
        public MFFSFile CreateFile(string strFileName)
        {
            string s = FullName;
            CPathHelper.AnhaengenDirEnde(ref s);
            return new MFFSFile(s + strFileName);
        }
        public MFFSFile GetFile(string strFileName)
        {
            return CreateFile(strFileName);
        }
        public bool FileExists(string strFileName)
        {
            return GetFile(strFileName).Exists;
        }
        public IEnumerable<MFFSDirectory> GetDirectories(string SearchPatterm = null)
        {
            List<MFFSDirectory> Res = new List<MFFSDirectory>();
            try
            {
                // A null or empty pattern lists every subdirectory; any other value goes to the
                // pattern overload. If the listing throws, Res is still empty and is returned
                // after tracing.
                DirectoryInfo[] Dirs = string.IsNullOrEmpty(SearchPatterm) ? m_DirectoryInfo.GetDirectories() : m_DirectoryInfo.GetDirectories(SearchPatterm);
                foreach (DirectoryInfo Info in Dirs)
                {
                    Res.Add(new MFFSDirectory(Info));
                }
            }
            catch (System.Exception execption)
            {
                CObject.TraceDebug(execption.Message);
                CObject.TraceDebug(execption.StackTrace);
            }
            return Res;
        }

        public IEnumerable<MFFSFile> Files { get { return GetFiles(null); } }
        /// <summary>
        /// Same scheme as GetDirectories, for files; Files is this call with no pattern.
        /// </summary>
        public IEnumerable<MFFSFile> GetFiles(string SearchPatterm = null)
        {
            List<MFFSFile> Res = new List<MFFSFile>();
            try
            {
                FileInfo[] files = string.IsNullOrEmpty(SearchPatterm) ? m_DirectoryInfo.GetFiles() : m_DirectoryInfo.GetFiles(SearchPatterm);
                foreach (FileInfo Info in files)
                {
                    Res.Add(new MFFSFile(Info));
                }
            }
            catch (System.Exception execption)
            {
                CObject.TraceDebug(execption.Message);
                CObject.TraceDebug(execption.StackTrace);
            }
            return Res;
        }

        /// <summary>
        /// Not wrapped in try, so unlike Create and Delete, failures reach the caller.
        /// </summary>
        public void MoveTo(string NewName)
        {
            m_DirectoryInfo.MoveTo(NewName);
        }
    }
}
