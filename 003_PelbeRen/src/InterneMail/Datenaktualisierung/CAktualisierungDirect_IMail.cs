using PelbeRen.Datenaktualisierung;
using System.Collections.Generic;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace PelbeRen.InterneMail.Datenaktualisierung
{
	/// <summary>
	/// Direct refresh of the internal mail: queued changes are uploaded first, then new mails and
	/// read receipts are fetched.
	/// </summary>
	public class CAktualisierungDirect_IMail : CAktualisierungDirect
	{
		/// <summary>
		/// The fetch step gets the upload step and waits while it runs, so local changes reach the
		/// server before the fetched state is merged; a failed upload does not stop the fetch.
		/// </summary>
		public static void AddTo(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
		{
			CDatenaktualisierung_IMailUpdateAtServer Upload = new CDatenaktualisierung_IMailUpdateAtServer(AssistentSchritt);
			Liste.Add(Upload);

			CDatenaktualisierung_IMailGetNew GetNew = new CDatenaktualisierung_IMailGetNew(AssistentSchritt, Upload);
			Liste.Add(GetNew);
		}

		protected override void AddAktualisierungen(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
		{
			AddTo(AssistentSchritt, Liste);
		}
	}
}
