/*
 * Loads geodata records from an embedded binary resource, where each record holds two strings, an
 * int, four doubles and three bytes. CStammdaten_Geodaten_Binary ties the item type to the file
 * name "Geodaten.bin". CStammdatenBase_Binary_Global turns that file name into a resource name,
 * and ReadItem fills one item field by field in a fixed order. An item matches a search on its
 * combined m_PLZStr and m_Ort text, sorts case-insensitively by m_PLZStr and then m_Ort, and
 * formats its m_Schneelastzone code as text.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ObbeNex.Base;
using static ObbeNex.Base.CCommon;

namespace ObbeNex.Stammdaten
{
    public class CGeodatenItem_Binary : CStammdatenListViewItem
    {

        public string m_PLZStr;
        public string m_Ort;
        public int m_HoeheNN;
        public double m_Breite;
        public double m_Laenge;
        public double m_RBem;
        public double m_RNot;
        public byte m_Windzone;
        public byte m_Schneelastzone;
        public byte m_NorddeutscheTiefland;

        /// <summary>
        /// Byte codes stored in m_Schneelastzone: 0 means no value is given, and 1 to 7 are the
        /// zones in ascending order.
        /// </summary>
        private const int SCHNEELASTZONE_OHNEANGABE = 0;
        private const int D_SCHNEELASTZONE_1 = 1;
        private const int D_SCHNEELASTZONE_1a = 2;
        private const int D_SCHNEELASTZONE_2 = 3;
        private const int D_SCHNEELASTZONE_2a = 4;
        private const int D_SCHNEELASTZONE_3 = 5;
        private const int D_SCHNEELASTZONE_3a = 6;
        private const int D_SCHNEELASTZONE_3aPlus = 7;
        private const int D_SCHNEELASTZONEN_ANZAHL = 7;

        /// <summary>
        /// ReadItem does not read this value from the stream, so it stays 0 unless something
        /// assigns it.
        /// </summary>
        public double m_Distance;

        /// <summary>
        /// Joins the two fields with one space, for example "12345" and "Ort" give "12345 Ort".
        /// </summary>
        public string m_PLZOrt => m_PLZStr + " " + m_Ort;


        public string m_ListItem => m_PLZOrt;

        public CGeodatenItem_Binary() : base("")
        {
        }

        #region CStammdatenListViewItem

        /// <summary>
        /// Searches the joined m_PLZStr and m_Ort string, so a search term can hit either part or
        /// span the space between them.
        /// </summary>
        public override bool Match(string Suchbegriff)
        {
            if (Contains(m_ListItem, Suchbegriff))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Codes 1 to 7 map to zone labels. Code 0 and any value above 7 fall through to "???".
        /// </summary>
        private string GetSchneelastzonenText_H()
        {
            switch (m_Schneelastzone)
            {
                case D_SCHNEELASTZONE_1:
                    return "Zone 1";
                case D_SCHNEELASTZONE_1a:
                    return "Zone 1a";
                case D_SCHNEELASTZONE_2:
                    return "Zone 2";


                case D_SCHNEELASTZONE_2a:
                    return "Zone 2a";

                case D_SCHNEELASTZONE_3:
                    return "Zone 3";

                case D_SCHNEELASTZONE_3a:
                    return "Zone 3a";

                case D_SCHNEELASTZONE_3aPlus:
                    return "Zone >3a";

                default:
                    return  "???";
            }
        }

        /// <summary>
        /// A nonzero m_NorddeutscheTiefland adds a suffix, so code 4 with a flag of 1 gives "Zone
        /// 2a (ndt. Tiefebene)".
        /// </summary>
        public string GetSchneelastzonenText()
        {
            string res = GetSchneelastzonenText_H();

            if (m_NorddeutscheTiefland != 0)
            {
                return res + " (ndt. Tiefebene)";
            }

            return res;
        }

        public override void GetStrukturbaumZuordnung(List<string> Array)
        {
            // Nicht Baumfähig
        }



        #endregion

        #region ICompareItem

        /// <summary>
        /// The cast throws InvalidCastException if rhs is any other item type. The first nonzero
        /// comparison decides the result, and 0 means both fields are equal apart from case.
        /// </summary>
        public override int Compare(ICompareItem rhs)
        {
            CGeodatenItem_Binary rhsItem = (CGeodatenItem_Binary)rhs;

            int c = CCompare.CompareNoCase(m_PLZStr, rhsItem.m_PLZStr);

            if (c != 0)
            {
                return c;
            }

            c = CCompare.CompareNoCase(m_Ort, rhsItem.m_Ort);

            if (c != 0)
            {
                return c;
            }

            return 0; // Gleich...
        }
        #endregion

        /// <summary>
        /// Empty: these items are filled only through ReadItem and write nothing back.
        /// </summary>
        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {

        }
    }

    public abstract class CStammdatenBase_Binary_Global<T> : ObbeNex.DocView.CStammdatenBase_Binary<T>
        where T : new()
    {

        string m_FileName;

        public CStammdatenBase_Binary_Global(string _FileName)
        {
            m_FileName = _FileName;
        }

        /// <summary>
        /// The file name is appended after exactly one dot, with no check on its own format.
        /// </summary>
        public override string GetResourceName()
        {
            // The file must be embedded under this prefix, e.g.
            // "ObbeNex.StammdatenDateien.Geodaten.bin".
            return "ObbeNex.StammdatenDateien" + "." + m_FileName;
        }
    }

    public class CStammdaten_Geodaten_Binary : CStammdatenBase_Binary_Global<CGeodatenItem_Binary>
    {
        public CStammdaten_Geodaten_Binary() : base("Geodaten.bin")
        {

        }

        /// <summary>
        /// The read order must match the byte layout of the file. Moving, adding or dropping one
        /// read shifts every later field. The out parameter's type picks the Read overload: two
        /// strings, an int, four doubles and three bytes.
        /// </summary>
        protected override void ReadItem(Stream stream, CGeodatenItem_Binary Item)
        {
            Read(stream, out Item.m_PLZStr);
            Read(stream, out Item.m_Ort);
            Read(stream, out Item.m_HoeheNN);
            Read(stream, out Item.m_Breite);
            Read(stream, out Item.m_Laenge);
            Read(stream, out Item.m_RBem);
            Read(stream, out Item.m_RNot);
            Read(stream, out Item.m_Windzone);
            Read(stream, out Item.m_Schneelastzone);
            Read(stream, out Item.m_NorddeutscheTiefland);
        }
    }
}
