using PelbeRen.Dokument.Base;
using PelbeRen.Dokument.DocView;
using ObbeNex.Base;
using ObbeNex.XMLHelper;

namespace PelbeRen.Dokument.IndexDatenbank
{
	public class XmlElementDokumentIndexDBItem : CIndexDatenbankItemBase
	{
		/// <summary>
		/// Search hook per document type; the base version matches nothing, so types without an
		/// override never match a search term.
		/// </summary>
		public delegate bool T_MatchSuchbegriffFct(PageDokumentDateiListe Page, string Suchbegriff);
		// überschrieben in den abgeleiteten Typen, damit der Vergleich hier zentral 
		// in PageDokumentDateiListe.SearchWithCurrentSuchbegriff steht ...
		// Muss die abgeleitete Klassenkomponenten aufrufen wenn der Suchbegriff nicht in den Objektdaten 
		// enthalten ist (weils nicht mehr soeinfach iswie ein Array zu durchsuchen - wegen bSuchwort bzw. Suchbegriff in mehrere Wörter zerlegt - einige Wörter müssen gefunden werden ...)
		public virtual bool MatchSuchbegriff(PageDokumentDateiListe Page, string Suchbegriff)
		{
			return false;
		}

		public XmlElementDataValueDatum m_XmlDokDatum = new XmlElementDataValueDatum("DokD");


		/// <summary>
		/// Adds the date on top of the base item's fields; the XML name "DokD" must stay stable or
		/// stored indexes lose their dates.
		/// </summary>
		protected override void UpdateComponentsForLoadOrSave_IndexDBItem(bool bSave, int Version)
		{
			AddXmlElement(m_XmlDokDatum);
		}

	}
}
