/*
 * Supplies the call-list update as the only step this direct refresh runs.
 */
using PelbeRen.Anrufmonitor.DocView;
using PelbeRen.Anrufmonitor.DownloadTask;
using PelbeRen.Base;
using PelbeRen.Datenaktualisierung;
using ObbeNex.Base;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugriffsrechte;
namespace PelbeRen.Anrufmonitor.Datenaktualisierung
{
public class CAktualisierungDirect_Anrufliste : CAktualisierungDirect
{
    /// <summary>
    /// Public and static, so other update lists can add the same call-list step without a direct
    /// refresh object.
    /// </summary>
    public static void AddTo(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
    {
        var Task = new CDatenaktualisierung_Anrufliste(AssistentSchritt);
        Liste.Add(Task);
    }

    protected override void AddAktualisierungen(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
    {
        AddTo(AssistentSchritt, Liste);
    }
}
}
