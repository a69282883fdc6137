/*
 * Describes one document type by its type key and its plural and singular display names, and
 * builds everything tied to that type: the document object, its data, pages, filter handling,
 * index database and update steps. Subclasses supply only CreateDoc, and the virtual Create
 * methods can be overridden to swap in type-specific variants. AddDatenaktualisierung chains the
 * file list step, the content step and an optional index step, so that each later step holds the
 * one before it. CDocumentTypBaseArray looks up a type by its key.
 */
using PelbeRen.Dokument.DocView;
using PelbeRen.Dokument.IndexDatenbank;
using PelbeRen.Dokument.Pages;
using PelbeRen.Dokument.XMLElement;
using PelbeRen.Pages;
using PelbeRen.Dokument.Datenaktualisierung;
using System;
using System.Collections.Generic;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace PelbeRen.Dokument.Base
{
    public abstract class CDocumentTyp
    {
        public String Type;
        public String PluralName;
        public String SingularName;

        public abstract CDokumentBaseDoc CreateDoc();

        public CDocumentTyp(String _Type, String _PluralName, String _SingularName)
        {
            Type = _Type;
            PluralName = _PluralName;
            SingularName = _SingularName;
        }

        /// <summary>
        /// Builds a fresh document only to ask it about access, so every call creates a new
        /// CreateDoc result.
        /// </summary>
        public bool HabeZugangsrecht()
        {
             CDokumentBaseDoc Doc = CreateDoc();
             return Doc.HabeZugangsrecht();
        }

        /// <summary>
        /// Access is checked once, when the button is built, and without access no button is added.
        /// The lambda captures Temp, so every click opens the file list page of that same document
        /// instance.
        /// </summary>
        public void AddFlatStartPageButton(ObbeNex.Pages.PageWithStartButtons page, String IconID)
        {
            CDokumentBaseDoc Temp = CreateDoc();
            if (!Temp.HabeZugangsrecht())
                return;

            page.m_StartbuttonsHelper.AddFlatStartButton(PluralName, () => { page.StartNewPage(Temp.CreatePageDateiliste()); }, DraneZo.Pages.MainPagePelbeRen.GetPelbeRenImage(IconID));
        }

        public virtual XmlElementDokumentDoc CreateDaten()
        {
            return new XmlElementDokumentDoc();
        }

        /// <summary>
        /// Appends the steps in a fixed order: file list, then content, then the index step only
        /// when AktualisiereIndexDB is Ja. The content step is built from the list step and the
        /// index step from the content step, so they must be created in this order.
        /// </summary>
        public virtual void AddDatenaktualisierung(CAssistentSchritt_DatenaktualisierungBase Parent, List<CDatenaktualisierungBase> Array, T_AktualisiereIndexDB AktualisiereIndexDB)
        {
            CDatenaktualisierung_Dateiliste DatenaktualisierungDatei = CreateDatenaktualisierung_Dateiliste(Parent);
            CDatenaktualisierung_DateiContent DatenaktualisierungDateiContent = CreateDatenaktualisierung_DateiContent(Parent, DatenaktualisierungDatei);
            Array.Add(DatenaktualisierungDatei);
            Array.Add(DatenaktualisierungDateiContent);
            if (AktualisiereIndexDB == T_AktualisiereIndexDB.Ja)
            {
                CDatenaktualisierung_IndexDB DatenaktualisierungIndexDB = CreateDatenaktualisierung_IndexDB(Parent, DatenaktualisierungDateiContent);
                Array.Add(DatenaktualisierungIndexDB);
            }
        }

        public virtual CDatenaktualisierung_Dateiliste CreateDatenaktualisierung_Dateiliste(CAssistentSchritt_DatenaktualisierungBase _Parent)
        {
            return new CDatenaktualisierung_Dateiliste_Dokument(_Parent, this);
        }

        public virtual CDatenaktualisierung_StammdatenDateiContent CreateDatenaktualisierung_DateiContent(CAssistentSchritt_DatenaktualisierungBase _Parent, CDatenaktualisierung_Dateiliste _Dateiliste)
        {
            return new CDatenaktualisierung_DateiContent_Dokument(_Parent, _Dateiliste, this);
        }

        public virtual CDatenaktualisierung_IndexDB CreateDatenaktualisierung_IndexDB(CAssistentSchritt_DatenaktualisierungBase _Parent, CDatenaktualisierung_DateiContent _DateiContent)
        {
            return new CDatenaktualisierung_IndexDB(_Parent, _DateiContent, this);
        }

        public virtual PageStammdatenDateiDownload CreatePageStammdatenDateiDownload()
        {
            return new PageStammdatenDateiDownload_DocumentTyp(this);
        }

        public virtual CFilterVerwaltungDokumentDateiListe CreateFilterVerwaltung(PageDokumentDateiListe Parent)
        {
            return new CFilterVerwaltungDokumentDateiListe(Parent);
        }

        public virtual CDokumentIndexDatenbank CreateIndexDatenbank()
        {
            return new CDokumentIndexDatenbank(this, 1);
        }
    }

    public class CDocumentTypBaseArray : List<CDocumentTyp>
    {
        /// <summary>
        /// Returns the first non-null entry whose Type matches Typ when case is ignored, e.g. "abc"
        /// finds a type with key "ABC". Returns null when nothing matches or the list is empty.
        /// </summary>
        public CDocumentTyp GetDocumentTyp(String Typ)
        {
            foreach (CDocumentTyp DocumentTyp in this)
                if (DocumentTyp != null)
                    if (ObbeNex.Base.CCompare.CompareNoCase(DocumentTyp.Type, Typ) == 0)
                        return DocumentTyp;
            return null;
        }
    }
}
