using PelbeRen.Dokument.Base;
using PelbeRen.Pages;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace PelbeRen.Dokument.Pages
{
	/// <summary>
	/// Download page for the master data files of one document type. The base page gets a new
	/// document created by the type. Both update steps, the file list and the file content, are
	/// created by the type itself, so each type supplies its own handling.
	/// </summary>
	public class PageStammdatenDateiDownload_DocumentTyp : PageStammdatenDateiDownload
	{
		CDocumentTyp m_DocumentTyp;

		public PageStammdatenDateiDownload_DocumentTyp(CDocumentTyp _DocumentTyp) 
			: base(_DocumentTyp.CreateDoc())
		{
			m_DocumentTyp = _DocumentTyp;
		}

		public override CDatenaktualisierung_Dateiliste CreateDatenaktualisierung_Dateiliste(CAssistentSchritt_DatenaktualisierungBase _Parent)
		{
			return m_DocumentTyp.CreateDatenaktualisierung_Dateiliste(_Parent);
		}

		public override CDatenaktualisierung_StammdatenDateiContent CreateDatenaktualisierung_DateiContent(CAssistentSchritt_DatenaktualisierungBase _Parent, CDatenaktualisierung_Dateiliste _Dateiliste)
		{
			return m_DocumentTyp.CreateDatenaktualisierung_DateiContent(_Parent, _Dateiliste);
		}
	}
}
