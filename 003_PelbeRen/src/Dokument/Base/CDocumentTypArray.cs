/*
 * Defines the document types the app knows, plus three lists of them that are built on first use
 * and then cached. The list with separators is the base: the private constructor with bInit true
 * fills it in a fixed order, with null entries between groups. The list without separators copies
 * it and drops the nulls. The complete list adds the KNT, PRJ, MFW and MFO types, which exist as
 * static This instances. Each type class passes a code, a plural name and a singular name to its
 * base, and overrides the factories for the document, data, update tasks, filter and index
 * database it needs.
 */
namespace PelbeRen.Dokument.Base
{
    public class CDocumentTypArray : CDocumentTypBaseArray
    {

        #region statics

        private static CDocumentTypArray ArrayMitTrenner = null;
        /// <summary>
        /// After the first call this returns the same instance every time, so all callers share it
        /// and a change made through one caller is seen by all.
        /// </summary>
        public static CDocumentTypArray GetArrayMitTrenner()
        {
            if (ArrayMitTrenner == null)
            {
                ArrayMitTrenner = new CDocumentTypArray(true);
            }
            return ArrayMitTrenner;
        }

        private static CDocumentTypArray ArrayOhneTrenner = null;
        /// <summary>
        /// Built from the separator list, so both lists hold the same type objects rather than new
        /// ones.
        /// </summary>
        public static CDocumentTypArray GetArrayOhneTrenner()
        {
            if (ArrayOhneTrenner == null)
            {
                ArrayOhneTrenner = new CDocumentTypArray(false);
                ArrayOhneTrenner.AddRange(GetArrayMitTrenner());
                // Walks backwards so that RemoveAt does not shift entries still to be checked. The
                // separator list has 17 entries; the 5 nulls are removed and 12 types remain.
                for (var i = ArrayOhneTrenner.Count - 1; i >= 0; i--)
                {
                    if (ArrayOhneTrenner[i] == null)
                    {
                        ArrayOhneTrenner.RemoveAt(i);
                    }
                }
            }
            return ArrayOhneTrenner;
        }

        private static CDocumentTypArray ArrayComplete = null;
        /// <summary>
        /// Complete list: the 12 types plus KNT, PRJ, MFW and MFO, 16 in all. These four are the
        /// static This instances, whereas the REP entry here is the DocumentTyp_REP field of the
        /// separator list, not CDocumentTyp_REP.This.
        /// </summary>
        public static CDocumentTypArray GetArrayCompleteOhneTrenner()
        {
            if (ArrayComplete == null)
            {
                ArrayComplete = new CDocumentTypArray(false);
                ArrayComplete.AddRange(GetArrayOhneTrenner());
                ArrayComplete.Add(CDocumentTyp_Knt.This);
                ArrayComplete.Add(CDocumentTyp_PRJ.This);
                ArrayComplete.Add(CDocumentTyp_MFW.This);
                ArrayComplete.Add(CDocumentTyp_MFO.This);
            }
            return ArrayComplete;
        }
            
        #endregion

        /// <summary>
        /// With bInit false the list starts empty, which the two derived lists use before filling
        /// themselves. The instance fields below are initialised before this body runs, so the Add
        /// calls see them already set.
        /// </summary>
        private CDocumentTypArray(bool bInit = false)
            : base()
        {
            if (!bInit) return;
            Add(this.DocumentTyp_LV);
            // A null entry marks a separator between groups, so callers of the separator list must
            // expect null items.
            Add(null);
            Add(this.DocumentTyp_ANG);
            Add(this.DocumentTyp_ALT);
            Add(this.DocumentTyp_ZUS);
            Add(null);
            Add(this.DocumentTyp_AUF);
            Add(this.DocumentTyp_LIS);
            Add(this.DocumentTyp_LIE);
            Add(null);
            Add(this.DocumentTyp_REP);
            Add(null);
            Add(this.DocumentTyp_ABS);
            Add(this.DocumentTyp_ZWR);
            Add(this.DocumentTyp_REC);
            Add(null);
            Add(this.DocumentTyp_TXT);
        }

        /// <summary>
        /// Every instance creates its own 12 type objects, even when bInit is false, but only the
        /// separator list adds its own; the other lists take theirs from it.
        /// </summary>
        public CDocumentTyp_LV DocumentTyp_LV = new CDocumentTyp_LV();
        public CDocumentTyp_ANG DocumentTyp_ANG = new CDocumentTyp_ANG();
        public CDocumentTyp_ALT DocumentTyp_ALT = new CDocumentTyp_ALT();
        public CDocumentTyp_ZUS DocumentTyp_ZUS = new CDocumentTyp_ZUS();
        public CDocumentTyp_AUF DocumentTyp_AUF = new CDocumentTyp_AUF();
        public CDocumentTyp_LIS DocumentTyp_LIS = new CDocumentTyp_LIS();
        public CDocumentTyp_LIE DocumentTyp_LIE = new CDocumentTyp_LIE();
        /// <summary>
        /// The field is typed as CDocumentTyp_TxtBase, so CreateRepDoc of CDocumentTyp_REP can only
        /// be reached through it with a cast.
        /// </summary>
        public CDocumentTyp_TxtBase DocumentTyp_REP = new CDocumentTyp_REP();
        public CDocumentTyp_ABS DocumentTyp_ABS = new CDocumentTyp_ABS();
        public CDocumentTyp_ZWR DocumentTyp_ZWR = new CDocumentTyp_ZWR();
        public CDocumentTyp_REC DocumentTyp_REC = new CDocumentTyp_REC();
        public CDocumentTyp_TXT DocumentTyp_TXT = new CDocumentTyp_TXT();
    }

    /// <summary>
    /// Text-based type with its own document class; data and update tasks come from the base
    /// classes.
    /// </summary>
    public class CDocumentTyp_ABS : CDocumentTyp_TxtBase
    {
        public CDocumentTyp_ABS()
            : base("ABS", "Abschläge", "Abschlag")
        {
        }

        public override PelbeRen.Dokument.DocView.CDokumentBaseDoc CreateDoc()
        {
            return new PelbeRen.Dokument.DocView.CDokumentDoc_ABS(this);
        }
    }

    /// <summary>
    /// ALT and the other CDocumentTyp_MitPos subclasses only set their code and names; their
    /// document comes from the MitPos factory.
    /// </summary>
    public class CDocumentTyp_ALT : CDocumentTyp_MitPos
    {
        public CDocumentTyp_ALT()
            : base("ALT", "Alternativangebote", "Alternativangebot")
        {
        }
    }

    public class CDocumentTyp_ANG : CDocumentTyp_MitPos
    {
        public CDocumentTyp_ANG()
            : base("ANG", "Angebote", "Angebot")
        {
        }
    }

    public class CDocumentTyp_AUF : CDocumentTyp_MitPos
    {
        public CDocumentTyp_AUF()
            : base("AUF", "Auftragsbestätigungen", "Auftragsbestätigung")
        {
        }
    }

    /// <summary>
    /// Derives directly from CDocumentTyp, so it overrides both CreateDoc and CreateDaten itself.
    /// </summary>
    public class CDocumentTyp_Knt : CDocumentTyp
    {
        /// <summary>
        /// Created once when the class is first used; this is the instance placed in the complete
        /// list, while a new CDocumentTyp_Knt() elsewhere is a separate object.
        /// </summary>
        public static CDocumentTyp_Knt This = new CDocumentTyp_Knt();

        public CDocumentTyp_Knt()
            : base("KNT", "Kontakte", "Kontakt")
        {
        }

        public override PelbeRen.Dokument.DocView.CDokumentBaseDoc CreateDoc()
        {
            return new PelbeRen.Dokument.DocView.CDokumentDoc_Knt(this);
        }

        public override PelbeRen.Dokument.XMLElement.XmlElementDokumentDoc CreateDaten()
        {
            return new PelbeRen.Dokument.XMLElement.XmlElementDokumentDoc_Knt();
        }
    }


    public class CDocumentTyp_LIE : CDocumentTyp_MitPos
    {
        public CDocumentTyp_LIE()
            : base("LIE", "Lieferscheine", "Lieferschein")
        {
        }
    }

    public class CDocumentTyp_LIS : CDocumentTyp_MitPos
    {
        public CDocumentTyp_LIS()
            : base("LIS", "Listen", "Liste")
        {
        }
    }

    public class CDocumentTyp_LV : CDocumentTyp_MitPos
    {
        public CDocumentTyp_LV()
            : base("LV", "Leistungsverzeichnisse", "Leistungsverzeichnis")
        {
        }
    }

    /// <summary>
    /// Besides its document and data, MFO supplies its own file-list and file-content update tasks.
    /// </summary>
    public class CDocumentTyp_MFO : CDocumentTyp_TxtBase
    {
        public static CDocumentTyp_MFO This = new CDocumentTyp_MFO();
        public CDocumentTyp_MFO()
            : base("MFO", "Objekte", "Objekt")
        {
        }

        public override PelbeRen.Dokument.DocView.CDokumentBaseDoc CreateDoc()
        {
            return new PelbeRen.Dokument.DocView.CDokumentDoc_MFO(this);
        }

        public override PelbeRen.Dokument.XMLElement.XmlElementDokumentDoc CreateDaten()
        {
            return new PelbeRen.Dokument.XMLElement.XmlElementDokumentDoc_MFO();
        }

        public override WebServerBase.Datenaktualisierung.CDatenaktualisierung_Dateiliste CreateDatenaktualisierung_Dateiliste(WebServerBase.Assistenten.CAssistentSchritt_DatenaktualisierungBase _Parent)
        {
            return new PelbeRen.Dokument.Datenaktualisierung.CDatenaktualisierung_Dateiliste_MFO(_Parent);
        }

        /// <summary>
        /// The content task is built with the file-list task it belongs to, which the caller must
        /// already have created.
        /// </summary>
        public override WebServerBase.Datenaktualisierung.CDatenaktualisierung_StammdatenDateiContent CreateDatenaktualisierung_DateiContent(WebServerBase.Assistenten.CAssistentSchritt_DatenaktualisierungBase _Parent, WebServerBase.Datenaktualisierung.CDatenaktualisierung_Dateiliste _Dateiliste)
        {
            return new PelbeRen.Dokument.Datenaktualisierung.CDatenaktualisierung_DateiContent_MFO(_Parent, _Dateiliste);
        }

    }

    /// <summary>
    /// MFW overrides the same factories as MFO and also supplies its own filter management and
    /// index database.
    /// </summary>
    public class CDocumentTyp_MFW : CDocumentTyp_TxtBase
    {
        public static CDocumentTyp_MFW This = new CDocumentTyp_MFW();
        public CDocumentTyp_MFW()
            : base("MFW", "Wartungen", "Wartung")
        {
        }

        public override PelbeRen.Dokument.DocView.CDokumentBaseDoc CreateDoc()
        {
            return new PelbeRen.Dokument.DocView.CDokumentDoc_MFW(this);
        }

        public override PelbeRen.Dokument.XMLElement.XmlElementDokumentDoc CreateDaten()
        {
            return new PelbeRen.Dokument.XMLElement.XmlElementDokumentDoc_MFW();
        }

        public override WebServerBase.Datenaktualisierung.CDatenaktualisierung_Dateiliste CreateDatenaktualisierung_Dateiliste(WebServerBase.Assistenten.CAssistentSchritt_DatenaktualisierungBase _Parent)
        {
            return new PelbeRen.Dokument.Datenaktualisierung.CDatenaktualisierung_Dateiliste_MFW(_Parent);
        }

        public override WebServerBase.Datenaktualisierung.CDatenaktualisierung_StammdatenDateiContent CreateDatenaktualisierung_DateiContent(WebServerBase.Assistenten.CAssistentSchritt_DatenaktualisierungBase _Parent, WebServerBase.Datenaktualisierung.CDatenaktualisierung_Dateiliste _Dateiliste)
        {
            return new PelbeRen.Dokument.Datenaktualisierung.CDatenaktualisierung_DateiContent_MFW(_Parent, _Dateiliste);
        }

        public override CFilterVerwaltungDokumentDateiListe CreateFilterVerwaltung(PelbeRen.Dokument.DocView.PageDokumentDateiListe Parent)
        {
            return new CFilterVerwaltungDokumentDateiListe_MFW(Parent);
        }

        /// <summary>
        /// The index database wraps a fresh document from CreateDoc, so each call works with a new
        /// document object.
        /// </summary>
        public override PelbeRen.Dokument.IndexDatenbank.CDokumentIndexDatenbank CreateIndexDatenbank()
        {
            return new CIndexDatenbank_MFW(CreateDoc());
        }

    }

    /// <summary>
    /// Shared base for the position-based types: it only fixes CreateDoc, and each subclass
    /// provides its code and names.
    /// </summary>
    public class CDocumentTyp_MitPos : CDocumentTyp
    {
        public CDocumentTyp_MitPos(string _Type, string _PluralName, string _SingularName)
            : base(_Type, _PluralName, _SingularName)
        {
        }

        public override PelbeRen.Dokument.DocView.CDokumentBaseDoc CreateDoc()
        {
            return new PelbeRen.Dokument.DocView.CDokumentDoc_MitPos(this);
        }
    }

    /// <summary>
    /// PRJ overrides the same set of factories as MFW, each returning the PRJ classes.
    /// </summary>
    public class CDocumentTyp_PRJ : CDocumentTyp_TxtBase
    {
        public static CDocumentTyp_PRJ This = new CDocumentTyp_PRJ();
        public CDocumentTyp_PRJ()
            : base("PRJ", "Projekte", "Projekt")
        {
        }
        public override PelbeRen.Dokument.DocView.CDokumentBaseDoc CreateDoc()
        {
            return new PelbeRen.Dokument.DocView.CDokumentDoc_PRJ(this);
        }

        public override PelbeRen.Dokument.XMLElement.XmlElementDokumentDoc CreateDaten()
        {
            return new PelbeRen.Dokument.XMLElement.XmlElementDokumentDoc_PRJ();
        }

        public override WebServerBase.Datenaktualisierung.CDatenaktualisierung_Dateiliste CreateDatenaktualisierung_Dateiliste(WebServerBase.Assistenten.CAssistentSchritt_DatenaktualisierungBase _Parent)
        {
            return new PelbeRen.Dokument.Datenaktualisierung.CDatenaktualisierung_Dateiliste_PRJ(_Parent);
        }

        public override WebServerBase.Datenaktualisierung.CDatenaktualisierung_StammdatenDateiContent CreateDatenaktualisierung_DateiContent(WebServerBase.Assistenten.CAssistentSchritt_DatenaktualisierungBase _Parent, WebServerBase.Datenaktualisierung.CDatenaktualisierung_Dateiliste _Dateiliste)
        {
            return new PelbeRen.Dokument.Datenaktualisierung.CDatenaktualisierung_DateiContent_PRJ(_Parent, _Dateiliste);
        }

        public override CFilterVerwaltungDokumentDateiListe CreateFilterVerwaltung(PelbeRen.Dokument.DocView.PageDokumentDateiListe Parent)
        {
            return new CFilterVerwaltungDokumentDateiListe_PRJ(Parent);
        }

        public override PelbeRen.Dokument.IndexDatenbank.CDokumentIndexDatenbank CreateIndexDatenbank()
        {
            return new CIndexDatenbank_PRJ(CreateDoc());
        }

    }

    public class CDocumentTyp_REC : CDocumentTyp_MitPos
    {
        public CDocumentTyp_REC()
            : base("REC", "Rechnungen", "Rechnung")
        {
        }
    }

    /// <summary>
    /// REP has no update tasks of its own but supplies its own document, data, filter management
    /// and index database.
    /// </summary>
    public class CDocumentTyp_REP : CDocumentTyp_TxtBase
    {
        public static CDocumentTyp_REP This = new CDocumentTyp_REP();
        public CDocumentTyp_REP()
            : base("REP", "Reparaturen", "Reparatur")
        {
        }

        /// <summary>
        /// Delegates to CreateRepDoc, so code that holds a CDocumentTyp_REP can get the concrete
        /// CDokumentDoc_REP without a cast.
        /// </summary>
        public override PelbeRen.Dokument.DocView.CDokumentBaseDoc CreateDoc()
        {
            return CreateRepDoc();
        }
        public PelbeRen.Dokument.DocView.CDokumentDoc_REP CreateRepDoc()
        {
            return new PelbeRen.Dokument.DocView.CDokumentDoc_REP(this);
        }

        public override PelbeRen.Dokument.XMLElement.XmlElementDokumentDoc CreateDaten()
        {
            return new PelbeRen.Dokument.XMLElement.XmlElementDokumentDoc_REP();
        }

        public override CFilterVerwaltungDokumentDateiListe CreateFilterVerwaltung(PelbeRen.Dokument.DocView.PageDokumentDateiListe Parent)
        {
            return new CFilterVerwaltungDokumentDateiListe_REP(Parent);
        }

        public override PelbeRen.Dokument.IndexDatenbank.CDokumentIndexDatenbank CreateIndexDatenbank()
        {
            return new CIndexDatenbank_REP(CreateDoc());
        }

    }

    /// <summary>
    /// Plain text type with only its code and names; its document comes from CDocumentTyp_TxtBase.
    /// </summary>
    public class CDocumentTyp_TXT : CDocumentTyp_TxtBase
    {
        public CDocumentTyp_TXT()
            : base("TXT", "Texte", "Text")
        {
        }
    }

    /// <summary>
    /// Shared base for text-based types. ABS, MFO, MFW, PRJ and REP override CreateDoc again, and
    /// TXT keeps this one.
    /// </summary>
    public class CDocumentTyp_TxtBase : CDocumentTyp
    {
        public CDocumentTyp_TxtBase(string _Type, string _PluralName, string _SingularName)
            : base(_Type, _PluralName, _SingularName)
        {
        }

        public override PelbeRen.Dokument.DocView.CDokumentBaseDoc CreateDoc()
        {
            return new PelbeRen.Dokument.DocView.CDokumentDoc_Txt(this);
        }
    }

    /// <summary>
    /// Like the other MitPos types, ZUS only sets its code and names.
    /// </summary>
    public class CDocumentTyp_ZUS : CDocumentTyp_MitPos
    {
        public CDocumentTyp_ZUS()
            : base("ZUS", "Zusatzangebote", "Zusatzangebot")
        {
        }
    }

    /// <summary>
    /// ZWR follows the same pattern and sits with ABS and REC in the same group of the separator
    /// list.
    /// </summary>
    public class CDocumentTyp_ZWR : CDocumentTyp_MitPos
    {
        public CDocumentTyp_ZWR()
            : base("ZWR", "Zwischenrechnungen", "Zwischenrechnung")
        {
        }
    }



}
