/*
 * Supplies the Stundenzettel data update step. The AddAktualisierungen override delegates to the
 * static AddTo, which appends one CDatenaktualisierung_StdZettelUpdate bound to the given wizard
 * step to the caller's list.
 */
using PelbeRen.Datenaktualisierung;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace PelbeRen.ZeitmgmtStdZettel.Datenaktualisierung;

public class CAktualisierungDirect_StdZettel : CAktualisierungDirect
{
  public static void AddTo(
    CAssistentSchritt_DatenaktualisierungBase AssistentSchritt,
    List<CDatenaktualisierungBase> Liste)
  {
    // Each call appends a new, independent update object, so calling it twice puts two entries in
    // the list.
    Liste.Add((CDatenaktualisierungBase) new CDatenaktualisierung_StdZettelUpdate(AssistentSchritt));
  }

  protected override void AddAktualisierungen(
    CAssistentSchritt_DatenaktualisierungBase AssistentSchritt,
    List<CDatenaktualisierungBase> Liste)
  {
    CAktualisierungDirect_StdZettel.AddTo(AssistentSchritt, Liste);
  }
}
