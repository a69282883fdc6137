/*
 * Registers the three update steps for appointments in a fixed order: first the upload of pending
 * local changes, then the server file list, then the file contents. Each later step receives the
 * step before it, which links them as a chain.
 */
using PelbeRen.Datenaktualisierung;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace PelbeRen.Termine.Datenaktualisierung;

public class CAktualisierungDirect_Termin : CAktualisierungDirect
{
	public CAktualisierungDirect_Termin()
	{
	}

	static public void AddTo(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
	{
		CDatenaktualisierung_TerminUpdateAtServer DatenaktualisierungUpdate = new(AssistentSchritt);
		Liste.Add(DatenaktualisierungUpdate);

		CDatenaktualisierung_Dateiliste_Termin Dateiliste = new(AssistentSchritt, DatenaktualisierungUpdate);
		Liste.Add(Dateiliste);

		CDatenaktualisierung_DateiContent_Termin DateiContent = new(AssistentSchritt, Dateiliste);
		Liste.Add(DateiContent);
	}

	protected override void AddAktualisierungen(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
	{
		AddTo(AssistentSchritt, Liste);
	}
}
