/*
 * Registers the customer update steps for a direct update: first the step for the file list, then
 * the step for the file content, which is given that list step.
 */
using PelbeRen.Datenaktualisierung;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Assistenten;

namespace PelbeRen.Kunden.Datenaktualisierung
{
	public class CAktualisierungDirect_Kunden : CAktualisierungDirect
	{
		public CAktualisierungDirect_Kunden()
		{
		}

		/// <summary>
		/// The list step is added first because the content step is built around it and needs its
		/// result.
		/// </summary>
		public static void AddTo(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
		{
			CDatenaktualisierung_Dateiliste_Kunden Dateiliste = new CDatenaktualisierung_Dateiliste_Kunden(AssistentSchritt);
			CDatenaktualisierung_DateiContent_Kunden dataKunden = new CDatenaktualisierung_DateiContent_Kunden(AssistentSchritt, Dateiliste);

			Liste.Add(Dateiliste);
			Liste.Add(dataKunden);
		}

		protected override void AddAktualisierungen(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
		{
			AddTo(AssistentSchritt, Liste);
		}
	}
}
