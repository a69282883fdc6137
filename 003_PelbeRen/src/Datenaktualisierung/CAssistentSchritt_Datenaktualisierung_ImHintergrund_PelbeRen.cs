/*
 * Background update step titled "Aktualisierung MF Mobil" that reports its data state through
 * CInfoUeberDatenstand.Current.
 */
using ObbeNex.Base;
using PelbeRen.Base;
using FenveLio.Datenaktualisierung;

namespace PelbeRen.Datenaktualisierung
{
    public class CAssistentSchritt_Datenaktualisierung_ImHintergrund_PelbeRen : CAssistentSchritt_Datenaktualisierung_ImHintergrund_PelbeRenBase
    {
        /// <summary>
        /// The function that appends the individual updates is passed through unchanged to the base
        /// class.
        /// </summary>
        public CAssistentSchritt_Datenaktualisierung_ImHintergrund_PelbeRen(T_AppendAktualisierungenFct _AppendAktualisierungenFct)
            : base(_AppendAktualisierungenFct, "Aktualisierung MF Mobil")
        {
        }

        protected override CInfoUeberDatenstandBase GetInfoUeberDatenstand()
        {
            return CInfoUeberDatenstand.Current;
        }
    }
}
