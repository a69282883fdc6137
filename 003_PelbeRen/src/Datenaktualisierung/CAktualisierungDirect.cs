/*
 * Supplies the PelbeRen data-state record, CInfoUeberDatenstand.Current, to the shared
 * direct-update base class for its subclasses.
 */
using PelbeRen.Base;
using FenveLio.Datenaktualisierung;
using ObbeNex.Base;

namespace PelbeRen.Datenaktualisierung
{
    abstract public class CAktualisierungDirect : CAktualisierungDirectBase
    {
        protected override CInfoUeberDatenstandBase GetInfoUeberDatenstand()
        {
            return CInfoUeberDatenstand.Current;
        }
    }
}
