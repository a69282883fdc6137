/*
 * Specialises CErinnerungErstellenDaten_ViaPelbeRenBase for this app. It keeps all base behaviour
 * except HabeZugriffInterneMailDocChat, which returns false on every call.
 */
using MFAnrufliste.XMLElement;
using PelbeRen.Anrufmonitor.Pages;
using PelbeRen.Base;
using ObbeNex.Base;
using ObbeNex.Pages;

namespace MFAnrufliste.Pages
{
    public class CErinnerungErstellenDaten_ViaPelbeRen
        : CErinnerungErstellenDaten_ViaPelbeRenBase
    {
        public CErinnerungErstellenDaten_ViaPelbeRen(PageBaseWithProgress _Parent)
            : base(_Parent)
        {
        }

        protected override bool HabeZugriffInterneMailDocChat()
        {
            return false;
        }
    }
}
