/*
 * Plugs the time-list update into direct updating: AddTo appends one new
 * CDatenaktualisierung_Zeitliste for the given assistant step, and the override delegates to it.
 */
using PelbeRen.Datenaktualisierung;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace PelbeRen.ZeitmgmtZeitliste.Datenaktualisierung;

public class CAktualisierungDirect_Zeitliste : CAktualisierungDirect
{
  public static void AddTo(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
  {
    var akt = new CDatenaktualisierung_Zeitliste(AssistentSchritt);
    Liste.Add(akt);
  }

  protected override void AddAktualisierungen(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
  {
    AddTo(AssistentSchritt, Liste);
  }
}
