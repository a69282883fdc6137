/*
 * Shows one customer as a checkable one-line list row, with the customer's name on the left and an
 * empty right side. The check state lives in m_bKundeAusgewaehlt and is written back by
 * OnCheckedChanged. Search goes to the customer's own Match. Sorting compares names without regard
 * to case.
 */
using PelbeRen.Kunden.XMLElement;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace PelbeRen.InterneMail.Pages
{
    public class CKundeDirekt : CSimpleListEntry_OneLineLeftRight, IMatchSuchbegriff, IComparable
    {
        public XmlElementKunde m_Kunde;
        /// <summary>
        /// Starts true, so every customer counts as selected until the user unticks it.
        /// </summary>
        public bool m_bKundeAusgewaehlt = true;

        public CKundeDirekt(XmlElementKunde _Kunde)
        {
            this.m_Kunde = _Kunde;
        }

        public bool Match(string Suchbegriff)
        {
            return m_Kunde.Match(Suchbegriff);
        }

        public int CompareTo(object _obj)
        {
            if (_obj is CKundeDirekt)
            {
                CKundeDirekt xn = _obj as CKundeDirekt;

                return CCompare.CompareNoCase(m_Kunde.GetName(), xn.m_Kunde.GetName());
            }
            // Any object that is not a CKundeDirekt compares as equal, so it keeps its place when
            // sorted.
            return 0;
        }

        protected override string GetTextLeft()
        {
            return m_Kunde.GetName();
        }
        protected override string GetTextRight()
        {
            return "";
        }
        protected override bool GetIsChecked()
        {
            return m_bKundeAusgewaehlt;
        }
        protected override bool GetIsCheckBoxVisible()
        {
            return true;
        }
        protected override bool GetIsCheckBoxEnabled()
        {
            return true;
        }
        protected override void OnCheckedChanged(bool bNewValue)
        {
            m_bKundeAusgewaehlt = bNewValue;
        }
    }
}
