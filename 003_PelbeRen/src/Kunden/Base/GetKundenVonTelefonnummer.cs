/*
 * Finds the customers whose phone numbers match a search term, using a static cache of the
 * customer file. GetData_CanBlock makes sure a customer file exists and rereads it when it has
 * changed, which can block. It then runs every customer through matching logic identical to
 * CMatchKundenTelefon and sorts the results into Equal and Similar lists. The Equal list is
 * returned unless it is empty and the Similar list is not, in which case the Similar list is
 * returned with the flag set. The cache and the last error message are shared by all calls.
 */
using PelbeRen.Kunden.XMLElement;
using ObbeNex.Data;

namespace PelbeRen.Kunden.Base
{
  public static class GetKundenVonTelefonnummer
  {
    /// <summary>
    /// The cache is static, so a file read in one call is reused by later calls until it changes.
    /// </summary>
    private static CKundendateiCacheItem Cache = new CKundendateiCacheItem("Kunden");
    /// <summary>
    /// This holds until the first call and is overwritten by every call.
    /// </summary>
    private static string LetzteFehlermeldung = "Kunden nicht geladen";

    public static Anrufmonitor.Base.CKundenZuTelefonnummerData GetData_CanBlock(string Suchbegriff)
    {
      Anrufmonitor.Base.CTelefonNummerComperator TelefonNummerComperator = new Anrufmonitor.Base.CTelefonNummerComperator(Suchbegriff);
      // A null message means success; the file is read again only when a customer file exists and
      // FileChanged reports a change.
      LetzteFehlermeldung = Cache.HabeKundendatei();
      if (LetzteFehlermeldung == null && Cache.FileChanged())
        LetzteFehlermeldung = Cache.LeseDaten_CanBlock();
      // On any error the caller gets an empty list, a false flag and the message.
      if (LetzteFehlermeldung != null)
        return new Anrufmonitor.Base.CKundenZuTelefonnummerData(new List<Anrufmonitor.Base.CMatchTelefonResult>(), false) { Fehlermeldung = LetzteFehlermeldung };
      List<Anrufmonitor.Base.CMatchTelefonResult> TreffnerMenge = new List<Anrufmonitor.Base.CMatchTelefonResult>();
      List<Anrufmonitor.Base.CMatchTelefonResult> ListeMitAehnlichenTelefonnummern = new List<Anrufmonitor.Base.CMatchTelefonResult>();
      bool ListeMitAehnlichenTelefonnummern1 = false;
      // An empty search term or a missing customer list skips matching, so both lists stay empty
      // and an empty Equal list is returned with the flag false.
      if (TelefonNummerComperator != null && !string.IsNullOrEmpty(TelefonNummerComperator.m_Suchbegriff) && Cache.Kunden != null)
      {
        foreach (XmlElementKunde XmlElementKunde1 in Cache.Kunden)
        {
          // Each customer contributes at most one result, Equal or Similar.
          Anrufmonitor.Base.CMatchTelefonResult matchTelefonResult = MatchTelefon(XmlElementKunde1, TelefonNummerComperator);
          if (matchTelefonResult != null)
          {
            switch (matchTelefonResult.MatchResult)
            {
              case Anrufmonitor.Base.CTelefonNummerComperator.T_MatchResult.MatchResult_Equal:
                TreffnerMenge.Add(matchTelefonResult);
                break;
              case Anrufmonitor.Base.CTelefonNummerComperator.T_MatchResult.MatchResult_Similar:
                ListeMitAehnlichenTelefonnummern.Add(matchTelefonResult);
                break;
            }
          }
        }
      }
      // Example: 0 Equal and 2 Similar set the flag and return the 2 Similar results; 1 Equal and
      // 3 Similar return only the 1 Equal with the flag false.
      if (TreffnerMenge.Count == 0 && ListeMitAehnlichenTelefonnummern.Count > 0)
        ListeMitAehnlichenTelefonnummern1 = true;
      return new Anrufmonitor.Base.CKundenZuTelefonnummerData(ListeMitAehnlichenTelefonnummern1 ? ListeMitAehnlichenTelefonnummern : TreffnerMenge, ListeMitAehnlichenTelefonnummern1);
    }

    /// <summary>
    /// Returns Equal at the first equal number and Similar only after every argument has been
    /// checked with no Equal found.
    /// </summary>
    private static Anrufmonitor.Base.CTelefonNummerComperator.T_MatchResult MatchTelefon_StrAttayArg(Anrufmonitor.Base.CTelefonNummerComperator TelefonNummerComperator, params string[] args)
    {
      bool similar = false;
      for (int i = 0; i < args.Length; i++)
      {
        Anrufmonitor.Base.CTelefonNummerComperator.T_MatchResult result = TelefonNummerComperator.IstTelefonnummer(args[i]);
        switch (result)
        {
          case Anrufmonitor.Base.CTelefonNummerComperator.T_MatchResult.MatchResult_Equal:
            return result;
          case Anrufmonitor.Base.CTelefonNummerComperator.T_MatchResult.MatchResult_Similar:
            similar = true;
            break;
        }
      }
      if (similar)
        return Anrufmonitor.Base.CTelefonNummerComperator.T_MatchResult.MatchResult_Similar;
      return Anrufmonitor.Base.CTelefonNummerComperator.T_MatchResult.MatchResult_NotEqual;
    }


    /// <summary>
    /// Checks the customer's two main numbers plus the mobile, private and other numbers.
    /// </summary>
    private static Anrufmonitor.Base.CTelefonNummerComperator.T_MatchResult MatchTelefon_H(XmlElementKunde Kunde, Anrufmonitor.Base.CTelefonNummerComperator TelefonNummerComperator)
    {
      return MatchTelefon_StrAttayArg(TelefonNummerComperator, Kunde.m_XmlTel1.Value, Kunde.m_XmlTel2.Value, Kunde.m_XmlTelMobil.Value, Kunde.m_XmlTelPriv.Value, Kunde.m_XmlTelSonst.Value);
    }
    private static Anrufmonitor.Base.CTelefonNummerComperator.T_MatchResult MatchTelefon_H(XmlElementAnsprechpartner AP, Anrufmonitor.Base.CTelefonNummerComperator TelefonNummerComperator)
    {
      return MatchTelefon_StrAttayArg(TelefonNummerComperator, AP.m_XmlTel.Value, AP.m_XmlTelMobil.Value);
    }
    /// <summary>
    /// The customer is checked before its contact persons; only an Equal from a contact person
    /// records that contact person, while a Similar result never does.
    /// </summary>
    private static Anrufmonitor.Base.CMatchTelefonResult? MatchTelefon(XmlElementKunde Kunde, Anrufmonitor.Base.CTelefonNummerComperator TelefonNummerComperator)
    {
      Anrufmonitor.Base.CMatchTelefonResult? similarResult = null;
      Anrufmonitor.Base.CTelefonNummerComperator.T_MatchResult result = MatchTelefon_H(Kunde, TelefonNummerComperator);
      switch (result)
      {
        case Anrufmonitor.Base.CTelefonNummerComperator.T_MatchResult.MatchResult_Equal:
          return new Anrufmonitor.Base.CMatchTelefonResult(Kunde, null, result);
        case Anrufmonitor.Base.CTelefonNummerComperator.T_MatchResult.MatchResult_Similar:
          similarResult = new Anrufmonitor.Base.CMatchTelefonResult(Kunde, null, result);
          break;
      }

      foreach (XmlElementAnsprechpartner AP in Kunde.m_XmlAPArray.GetList())
      {
        result = MatchTelefon_H(AP, TelefonNummerComperator);
        switch (result)
        {
          case Anrufmonitor.Base.CTelefonNummerComperator.T_MatchResult.MatchResult_Equal:
            return new Anrufmonitor.Base.CMatchTelefonResult(Kunde, AP, result);
          case Anrufmonitor.Base.CTelefonNummerComperator.T_MatchResult.MatchResult_Similar:
            if (similarResult == null)
              similarResult = new Anrufmonitor.Base.CMatchTelefonResult(Kunde, null, result);
            break;
        }
      }

      if (similarResult != null)
        return similarResult;
      return null;
    }
  }
}
