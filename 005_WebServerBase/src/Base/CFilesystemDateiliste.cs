/*
 * Keeps a list of local files and finds one by name, using a case-insensitive binary search that
 * ignores the extension. The name-sorted view is built lazily on first access by sorting the
 * backing list itself, not a copy. After the first Find, m_Dateien therefore returns its entries
 * in name order as well. Assigning m_Dateien drops the view, so the next access sorts the new
 * list.
 */
using System;
using System.Collections.Generic;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;

namespace WebServerBase.Base
{
    public class CFilesystemDateiliste
    {
        public List<MFFSFile> _DateienSortiertNachDateiname;
        public List<MFFSFile> _Dateien;

        public List<MFFSFile> m_DateienSortiertNachDateiname
        {
            get
            {
                if (_DateienSortiertNachDateiname == null)
                {
                    _DateienSortiertNachDateiname = _Dateien;
                    _DateienSortiertNachDateiname?.Sort(new CDateinameComperator());
                }

                return _DateienSortiertNachDateiname;
            }
        }

        public List<MFFSFile> m_Dateien
        {
            get { return _Dateien; }
            set
            {
                _Dateien = value;
                _DateienSortiertNachDateiname = null;
            }
        }

        public CFilesystemDateiliste(IEnumerable<MFFSFile> files)
        {
            m_Dateien = new List<MFFSFile>();
            m_Dateien.AddRange(files);
        }

        public MFFSFile Find(string FName)
        {
            // The probe's name goes through the same comparer, which strips the extension on both
            // sides, so Find("bericht.pdf") can return a stored "Bericht.docx". When several
            // entries share a base name, BinarySearch does not define which of them it hits. A
            // negative Pos means no match.
            int Pos = m_DateienSortiertNachDateiname.BinarySearch(new CTempIFileForSearch(FName), new CDateinameComperator());
            if (Pos < 0)
                return null;

            try
            {
                return m_DateienSortiertNachDateiname[Pos];
            }
            catch (Exception)
            {
            }

            return null;
        }

        public class CDateinameComperator : IComparer<MFFSFile>
        {
            public int Compare(MFFSFile lhs, MFFSFile rhs)
            {
                string lFName = GetFName(lhs);
                string rFName = GetFName(rhs);
                return CCompare.CompareNoCase(lFName, rFName);
            }

            private string GetFName(MFFSFile item)
            {
                return CFileHelper.GetFilenameWithoutExtension(item.Name);
            }
        }

        private class CTempIFileForSearch : MFFSFile
        {
            private string m_FName;
            public CTempIFileForSearch(string _FName) : base(_FName)
            {
                m_FName = _FName;
            }

            public string Name => m_FName;
        }
    }
}
