/*
 * Normalises directory strings to use '/' as the separator and adds or strips one trailing
 * separator. One set of overloads rewrites a string through ref, the other edits a StringBuilder
 * in place. The two listing helpers wrap MFFSDirectory enumeration so that an exception in
 * GetFiles or GetDirectories gives an empty list instead of propagating.
 */
namespace ObbeNex.Base
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using ObbeNex.AcrIOReplacement;

    public static class CPathHelper
    {
        public static char m_DirectoryTrenner => '/';
        /// <summary>
        /// Evaluates to '\\' while the separator is '/', so normalising turns every backslash into
        /// a slash.
        /// </summary>
        public static char m_OtherTrenner => (m_DirectoryTrenner == '\\') ? '/' : '\\';

        public static void NormiereDir(ref string Dir) => Dir = Dir.Replace(m_OtherTrenner, m_DirectoryTrenner);
        public static void NormiereDir(StringBuilder Dir) => Dir.Replace(m_OtherTrenner, m_DirectoryTrenner);

        public static void AnhaengenDirEnde(ref string Dir)
        {
            NormiereDir(ref Dir);
            // An empty path stays empty, so no lone "/" is produced; "a\\b" becomes "a/b/", and
            // "a/b/" stays unchanged.
            if ((Dir.Length > 0) && (Dir[Dir.Length - 1] != m_DirectoryTrenner))
            {
                Dir = Dir + m_DirectoryTrenner;
            }
        }

        public static void AnhaengenDirEnde(StringBuilder Dir)
        {
            NormiereDir(Dir);
            if ((Dir.Length > 0) && (Dir[Dir.Length - 1] != m_DirectoryTrenner))
            {
                Dir = Dir.Append(m_DirectoryTrenner);
            }
        }

        public static void EntferneDirEnde(ref string Dir)
        {
            NormiereDir(ref Dir);
            // Only one trailing separator is removed, so "a/b//" becomes "a/b/".
            if ((Dir.Length > 0) && (Dir[Dir.Length - 1] == m_DirectoryTrenner))
            {
                Dir = Dir.Remove(Dir.Length - 1);
            }
        }

        public static void EntferneDirEnde(StringBuilder Dir)
        {
            NormiereDir(Dir);
            if ((Dir.Length > 0) && (Dir[Dir.Length - 1] == m_DirectoryTrenner))
            {
                Dir = Dir.Remove(Dir.Length - 1, 1);
            }
        }
        public static IEnumerable<MFFSFile> GetFilesNow(MFFSDirectory folder)
        {
            try
            {
                return folder.GetFiles();
            }
            catch (Exception e)
            {
                string sz = e.Message;

            }
            // Reached only when enumeration threw; the message is read but otherwise discarded.
            return new List<MFFSFile>();
        }

        public static IEnumerable<MFFSDirectory> GetDirectoriesNow(MFFSDirectory folder)
        {
            try
            {
                return folder.GetDirectories();
            }
            catch (Exception e)
            {
                string sz = e.Message;

            }
            return new List<MFFSDirectory>();
        }
    }
}
