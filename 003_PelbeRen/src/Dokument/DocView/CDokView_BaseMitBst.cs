/*
 * Adds a tab for a Bst item to the tab-based document view, and prefers the item found in a
 * separately opened CBaustellenDoc over the data the document carries itself. LadeDaten_CanBlock
 * opens that document through InitBstDoc. A later AddTabBst call looks up the item by m_XmlID and
 * falls back to the document's own data when the lookup fails. Only a successful lookup leaves
 * m_TabBstDaten set. So only then does AddMenueEintraege add the "Wetter" button that opens a
 * weather page for that item. The button therefore depends on the tab lookup having run before the
 * menu is built.
 */
using PelbeRen.Dokument.Pages;
using PelbeRen.Pages;
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using System;
using System.Collections.Generic;
using PelbeRen.Dokument.XMLElement;

namespace PelbeRen.Dokument.DocView
{
    public class CDokView_BaseMitBst : CDokView_TabBase
    {
        /// <summary>
        /// Stays null until InitBstDoc succeeds. LadeDaten_CanBlock resets it to null on failure,
        /// so GetBst then finds nothing and the tabs use the document's own data.
        /// </summary>
        private CBaustellenDoc m_BaustellenDoc;
        /// <summary>
        /// Result of the latest lookup by AddTabFromBstDoc, which overwrites it with null when
        /// nothing is found; OnWetter and the menu read it.
        /// </summary>
        private XmlElementBaustellenItem m_TabBstDaten;

        public CDokView_BaseMitBst(CDokumentDoc_TabBase _Doc)
            : base(_Doc)
        {
        }

        /// <summary>
        /// Scans m_Daten linearly and returns the first item whose m_XmlID equals ID. It returns
        /// null when the document is not loaded or no item matches.
        /// </summary>
        private XmlElementBaustellenItem GetBst(int ID)
        {
            if (m_BaustellenDoc==null)
            {
                return null;
            }

            foreach (XmlElementBaustellenItem curItem in m_BaustellenDoc.m_Daten.GetList())
            {
                if (curItem.m_XmlID.Value==ID)
                {
                    return curItem;
                }
            }

            return null;
        }

        /// <summary>
        /// Adds the tab only for an item found in m_BaustellenDoc. The return value tells AddTabBst
        /// whether it still has to add a fallback tab.
        /// </summary>
        private bool AddTabFromBstDoc(List<CTabHeaderCtrlItem> Array, int ID)
        {
            m_TabBstDaten = GetBst(ID);
            if (m_TabBstDaten == null)
            {
                return false;
            }

            Array.Add(new CTabHeaderCtrlItem_BaustellenData(this, m_TabBstDaten));
            return true;
        }

        /// <summary>
        /// Adds at most one tab: the matching item from m_BaustellenDoc if there is one, otherwise
        /// one built from BstDaten itself. A null BstDaten adds nothing.
        /// </summary>
        protected void AddTabBst(List<CTabHeaderCtrlItem> Array, XmlElementBaustellenItem BstDaten)
        {
            if (BstDaten == null)
            {
                return;
            }

            if (AddTabFromBstDoc(Array, BstDaten.m_XmlID.Value))
            {
                return;
            }

            Array.Add(new CTabHeaderCtrlItem_BaustellenData(this, BstDaten));
        }

        /// <summary>
        /// Same flow as the other overload, for XmlElementBaustellenDaten. The fallback tab wraps
        /// this object, while a match still wraps the XmlElementBaustellenItem from
        /// m_BaustellenDoc.
        /// </summary>
        protected void AddTabBst(List<CTabHeaderCtrlItem> Array, XmlElementBaustellenDaten BstDaten)
        {
            if (BstDaten == null)
            {
                return;
            }

            if (AddTabFromBstDoc(Array, BstDaten.m_XmlID.Value))
            {
                return;
            }

            Array.Add(new CTabHeaderCtrlItem_BaustellenData(this, BstDaten));
        }

        /// <summary>
        /// Succeeds only if the document opens and both its file and this document's file exist.
        /// Any exception counts as failure. m_BaustellenDoc is assigned before these checks, so the
        /// caller must clear it on false.
        /// </summary>
        private bool InitBstDoc()
        {
            try
            {
                m_BaustellenDoc = new CBaustellenDoc();
                if (!m_BaustellenDoc.OnOpenDocumentNow().Success())
                {
                    return false;
                }

                var baustellenFile = m_BaustellenDoc.GetFile();
                var dokFile = m_Doc.GetFile(m_Doc.m_Filename);
                if (baustellenFile==null || dokFile==null)
                {
                    return false;
                }

                if (!baustellenFile.Exists || !dokFile.Exists)
                {
                    return false;
                }

                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Opens the Bst document at most once per successful open. After a failure the field is
        /// null again, so the next load tries again.
        /// </summary>
        protected override void LadeDaten_CanBlock()
        {
            base.LadeDaten_CanBlock();
            if (m_BaustellenDoc==null)
            {
                if (!InitBstDoc())
                {
                    m_BaustellenDoc = null;
                }
            }
        }

        protected override void AddMenueEintraege()
        {
            base.AddMenueEintraege();
            // Set only when a tab lookup matched an item in m_BaustellenDoc, so no weather entry
            // appears for fallback tabs.
            if (m_TabBstDaten!=null)
            {
                AddMenuButton("Wetter", OnWetter);
            }
        }

        private void OnWetter()
        {
            StartNewPage(new PageWetterMitBaustelleBase() { Baustelle=m_TabBstDaten });
        }
    }
}
