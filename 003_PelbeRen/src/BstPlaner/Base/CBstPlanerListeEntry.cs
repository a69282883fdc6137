/*
 * Builds the rows of the planner's day list: day headers, holiday rows and planning entries. All
 * three share a base that can tell whether the row's date lies before the current date and that
 * reacts to a tap through Execute. Each row class feeds its date, text and colours into the
 * CSimpleListEntry overrides, and header and planning rows turn grey once their date is past.
 * CBstPlanerListe keeps planner elements sorted by inserting each new one in front of the first
 * element it compares below.
 */
using PelbeRen.Termine.Base;
using ObbeNex.Base;
using ObbeNex.Pages;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using System.Text;
using WebServerBase.Zugriffsrechte;
using PelbeRen.BstPlaner.XMLElement;

namespace PelbeRen.BstPlaner.Base
{
    public abstract class CBstPlanerListEntryBase : CSimpleListEntry
    {
        /// <summary>
        /// LiegtInVergangenheit calls Compare on this value, so every subclass has to return a
        /// non-null date.
        /// </summary>
        abstract protected T_Datum GetDatum();
        public CBstPlanerListEntryBase() : base() { }

        /// <summary>
        /// The default does nothing, so header and holiday rows stay inert when tapped.
        /// </summary>
        virtual public void Execute(PageBaseWithProgress page) { }

        protected Boolean LiegtInVergangenheit()
        {
            T_Datum Now = new T_Datum();
            Now.SetCurrent();

            // True only when the row's date compares strictly below a T_Datum set to the current
            // value; an equal date counts as not past.
            return (GetDatum().Compare(Now) < 0);
        }
    }

    /// <summary>
    /// Heading row for one day: the date centred in white on m_MFBlau, with a grey background once
    /// the day is past.
    /// </summary>
    public class CBstPlanerHeaderListEntry : CBstPlanerListEntryBase
    {
        public T_Datum m_Data;

        public CBstPlanerHeaderListEntry(T_Datum _Data) : base()
        {
            m_Data = _Data;
        }

        override protected string GetText()
        {
            return m_Data.ToString();
        }
        override protected TextAlignment GetHorizontalTextAlignment()
        {
            return TextAlignment.Center;
        }
        override protected T_Datum GetDatum()
        {
            return m_Data;
        }

        override protected Color GetBkColor()
        {
            if (!LiegtInVergangenheit()) return MFColors.m_MFBlau;
            else return Colors.Gray;
        }

        override protected Color GetTextColor()
        {
            return Colors.White;
        }
    }

    public class CBstPlanerListe : List<XmlElementBstPlaner>
    {
        /// <summary>
        /// Walks from the front and places the new element before the first one it compares below,
        /// appending it when there is none, so equal elements keep their arrival order. Example
        /// with keys 1 and 3 present: inserting 2 stops at 3 and lands at index 1; inserting
        /// another 3 passes both and is appended.
        /// </summary>
        public void Insert(XmlElementBstPlaner BstPlaner)
        {
            for (int i = 0; i < Count; i++)
            {
                XmlElementBstPlaner BstPlaner1 = this[i];
                if (BstPlaner.Compare(BstPlaner1) < 0)
                {
                    // This resolves to List.Insert(int, T), not to this overload, so there is no
                    // recursion.
                    this.Insert(i, BstPlaner);
                    return;
                }
            }
            Add(BstPlaner);
        }
    }

    /// <summary>
    /// Holiday row that shows the holiday's name and takes its date from the holiday entry; colours
    /// come from the base.
    /// </summary>
    public class CBstPlanerFeiertagListEntry : CBstPlanerListEntryBase
    {
        private CFeiertagInfoTermin m_Item;

        public CBstPlanerFeiertagListEntry(CFeiertagInfoTermin _Item) : base()
        {
            m_Item = _Item;
        }

        override protected T_Datum GetDatum()
        {
            return m_Item.m_Datum;
        }

        override protected string GetText()
        {
            return m_Item.m_Bezeichnung;
        }
    }

    public class CBstPlanerListEntry : CBstPlanerListEntryBase
    {
        public XmlElementBstPlaner m_Data;
        private DocView.CBstPlanerView m_BstPlanerView;
        private DocView.CBstPlanerDoc m_BstPlanerDoc;

        /// <summary>
        /// Used only to alternate the background colour between neighbouring rows.
        /// </summary>
        private int m_RelIndex;

        public CBstPlanerListEntry(DocView.CBstPlanerView _BstPlanerView, DocView.CBstPlanerDoc _BstPlanerDoc
            , XmlElementBstPlaner _Data, int _RelIndex) : base()
        {
            m_Data = _Data;
            m_RelIndex = _RelIndex;
            m_BstPlanerView = _BstPlanerView;
            m_BstPlanerDoc = _BstPlanerDoc;
        }

        // Berücksichtigung von Rechten zur Plannotiz
        protected StringBuilder GetText_H(bool bMitResourcen)
        {
            // Placeholder items marked as having no planning yield only "Keine Planung". Other
            // items give time range and name, optionally resources and personnel on their own
            // lines, and the planner note only when the current access rights allow showing it.
            if (m_Data.bTempMarkierungIstKeinePlanungItem) return new StringBuilder("Keine Planung");

            StringBuilder s = new StringBuilder();

            s.Append(m_Data.GetZeitbereichAlsText());
            s.Append(" ");
            s.Append(m_Data.GetNameRepOderBst());
            if (bMitResourcen)
            {
                CCommon.AppendText(s, m_Data.GetResourcenAlsText(), "\n");
                CCommon.AppendText(s, m_Data.GetPersonalAlsText(), "\n");
            }
            if (CZugangsrecht.Current.ZugangsInformation_BstPlaner.m_HabeAnzeigePlanerNotiz)
            {
                // Windows line breaks are reduced to "\n", so the note uses the same separator as
                // the other lines.
                string Notiz = m_Data.m_XmlPlanerNotiz.Value.Replace("\r\n", "\n");
                if (!String.IsNullOrEmpty(Notiz))
                    CCommon.AppendText(s, "Planernotiz: " + Notiz, "\n");
            }
            return s;
        }

        override protected string GetText()
        {
            return GetText_H(true).ToString();
        }

        /// <summary>
        /// Variant without resources and personnel, used for a single widget line.
        /// </summary>
        public string GetWidgetZeilenInfo()
        {
            return GetText_H(false).ToString();
        }

        /// <summary>
        /// Placeholder rows do nothing. Construction sites and mobile orders open the planner
        /// content page. Anything else is treated as a repair whose file name is the m_XmlReparatur
        /// value plus the repair document's project extension, and a missing file shows an alert
        /// instead. Being async void, callers cannot await its completion.
        /// </summary>
        override async public void Execute(PageBaseWithProgress page)
        {
            if (m_Data.bTempMarkierungIstKeinePlanungItem) return;

            if (m_Data.IstBaustelle() || m_Data.m_IstMobilerAuftrag)
            {
                await page.StartNewPage(new PelbeRen.BstPlaner.Pages.PageBstPlanerContent(m_BstPlanerView, m_BstPlanerDoc, m_Data));
            }
            else
            {
                Dokument.DocView.CDokumentDoc_REP RepDoc = Dokument.Base.CDocumentTyp_REP.This.CreateRepDoc();
                ObbeNex.AcrIOReplacement.MFFSFile FSFile = RepDoc.GetFile(m_Data.m_XmlReparatur.Value + "." + RepDoc.GetProjektFilesExtension());

                if (!FSFile.Exists)
                {
                    await m_BstPlanerView.DisplayAlert("Achtung", "Dieser Reparaturzettel exisitiert nicht", "OK");
                    return;
                }

                await RepDoc.OpenDocument(m_BstPlanerView, FSFile);
            }
        }

        override protected T_Datum GetDatum()
        {
            return m_Data.m_XmlDatum.Value;
        }


        override protected Color GetTextColor()
        {
            if (!LiegtInVergangenheit()) return MFColors.m_ColorForeground;
            return Colors.Gray;
        }

        override protected Color GetBkColor()
        {
            // Odd indexes take m_ListViewItemColor2 and even ones m_ListViewItemColor1, so rows 0,
            // 1, 2 get colours 1, 2, 1; a negative odd index also leaves a non-zero remainder and
            // takes colour 2.
            if ((m_RelIndex % 2) != 0) return MFColors.m_ListViewItemColor2;
            return MFColors.m_ListViewItemColor1;
        }
    }
}
