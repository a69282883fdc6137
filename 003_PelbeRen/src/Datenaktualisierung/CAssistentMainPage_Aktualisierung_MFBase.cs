/*
 * Main update assistant that saves modified data-state information whenever it closes or the
 * application stops.
 */
using System.Threading.Tasks;
using PelbeRen.Base;
using WebServerBase.Assistenten;

namespace PelbeRen.Datenaktualisierung
{
    public class CAssistentMainPage_Aktualisierung_MFBase : CAssistentMainPage_Aktualisierung
    {
        public CAssistentMainPage_Aktualisierung_MFBase(T_CreateDatenaktualisierung CreateDatenaktualisierung, bool bResetAll)
            : base(CreateDatenaktualisierung, bResetAll, false)
        {
        }
        
        protected override Task CloseNow()
        {
            // The save is started before the base class closes the assistant.
            CInfoUeberDatenstand.SaveModifiedAsync();
            return base.CloseNow();
        }

        public override void OnStopApplicationNow()
        {
            CInfoUeberDatenstand.SaveModifiedAsync();
            base.OnStopApplicationNow();
        }
    }
}
