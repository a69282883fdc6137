/*
 * Supplies the direct data update for the photo documentation area. When the base class asks for
 * its updates, one CDatenaktualisierung_FotoDoku bound to the given wizard step is appended to the
 * list.
 */
using PelbeRen.Datenaktualisierung;
using PelbeRen.FotoDoku.DownloadTask;
using System.Collections.Generic;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace PelbeRen.FotoDoku.Datenaktualisierung
{
    public class CAktualisierungDirect_FotoDoku : CAktualisierungDirect
    {
        public CAktualisierungDirect_FotoDoku() { }

        /// <summary>
        /// Returns the instance it appended, so a caller can keep working with the same object that
        /// now sits in the list.
        /// </summary>
        public static CDatenaktualisierung_FotoDoku AddTo(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
        {
            CDatenaktualisierung_FotoDoku MyDatenaktualisierung=new CDatenaktualisierung_FotoDoku(AssistentSchritt);
            Liste.Add(MyDatenaktualisierung);
            return MyDatenaktualisierung;
        }


        protected override void AddAktualisierungen(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
        {
            AddTo(AssistentSchritt, Liste);
        }


    }
}
