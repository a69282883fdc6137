/*
 * Downloads holidays and anniversaries and saves them as a CFeiertagDoc. A download that the
 * server marks as unmodified leaves the local file untouched.
 */
using PelbeRen.Base;
using PelbeRen.Datenaktualisierung;
using PelbeRen.Termine.DocView;
using PelbeRen.Termine.DownloadTask;
using FenveLio.Datenaktualisierung;
using ObbeNex.Base;
using WebServerBase.Assistenten;

namespace PelbeRen.Termine.Datenaktualisierung;

public class CDatenaktualisierung_Feiertag : CSimpleOnlyDataDatenaktualisierung_MFBase<CDownloadTaskWebServer_Feiertag>
{
	public CDatenaktualisierung_Feiertag(CAssistentSchritt_DatenaktualisierungBase? _Parent) : base(_Parent)
	{
	}

	public override string GetBezeichnung()
	{
		return "Feier-/Jahrestage";
	}

	/// <summary>
	/// When m_XmlModified is false, nothing is written and the step reports success. Otherwise the
	/// received XML is saved into a new CFeiertagDoc, and the call blocks until the save result is
	/// available.
	/// </summary>
	protected override CSuccessResult OnDataLoaded(CDownloadTaskWebServer_Feiertag DownloadTask)
	{
		if(!DownloadTask.m_XmlData.m_XmlModified.Value)
		{
			// Nicht ändern!
			return CSuccessResult.OK();
		}

		var SaveTask = new CFeiertagDoc()
		{
			m_XmlData = DownloadTask.m_XmlData.m_XmlDoc,
		}.OnSaveDocument();

		SaveTask.Wait();

		return SaveTask.Result;
	}
	protected override CDatenstandInfo? GetDatenstandInfo()
	{
		return CInfoUeberDatenstand.Current.m_PropFeiertage;
	}
}
