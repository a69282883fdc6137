/*
 * Binds the generic index database base class to one document type. The base class gets its
 * documents, its empty entries and its database name from these overrides. Each entry is filled by
 * the document's own InitIndexDBItem, so the index holds whatever that document type puts there.
 */
using PelbeRen.Dokument.Base;
using PelbeRen.Dokument.DocView;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.XMLHelper;

namespace PelbeRen.Dokument.IndexDatenbank
{
	public class CDokumentIndexDatenbank: CIndexDatenbankBase<XmlElementDokumentIndexDBItem, CDokumentBaseDoc>
	{
		private CDocumentTyp m_DocumentTyp;

		/// <summary>
		/// The index version defaults to 1 unless a type passes its own.
		/// </summary>
		public CDokumentIndexDatenbank(CDocumentTyp _DocumentTyp, int _CurrentVersionIndexDatenbank = 1): base(_CurrentVersionIndexDatenbank)
		{
			m_DocumentTyp = _DocumentTyp;
		}

		protected override CDokumentBaseDoc CreateDoc()
		{
			return m_DocumentTyp.CreateDoc();
		}

		protected override XmlElementDokumentIndexDBItem CreateIndexDBItem()
		{
			return new XmlElementDokumentIndexDBItem();
		}


		protected override bool InitIndexEintragFrom(XmlElementDokumentIndexDBItem Eintrag, CDokumentBaseDoc Doc)
		{
			Doc.InitIndexDBItem(Eintrag);
			return true;
		}
		protected override string GetNameIndexDB()
		{
			// For example, Type "ABC" gives the database name "ABC-IndexDB".
			return m_DocumentTyp.Type + "-IndexDB";
		}
	}
}
