/*
 * Checks whether a customer record matches a phone number through a comparator. First the
 * customer's five numbers are checked, then the two numbers of each contact person. An Equal
 * result ends the search at once and names the contact person when one matched. A Similar result
 * is kept and returned only if no Equal turns up. If neither occurs, the result is null.
 */
using PelbeRen.Kunden.XMLElement;
using ObbeNex.Data;
using static PelbeRen.Anrufmonitor.Base.CTelefonNummerComperator;

namespace PelbeRen.Kunden.Base
{
  public static class CMatchKundenTelefon
  {
    /// <summary>
    /// Equal returns at the first hit, while Similar is only decided after all arguments; for
    /// example, with arguments ("x", "y") where x is Similar and y Equal, the result is Equal.
    /// </summary>
    private static T_MatchResult MatchTelefon_StrArrayArg(Anrufmonitor.Base.CTelefonNummerComperator TelefonNummerComperator, params string[] args)
    {
      T_MatchResult a;
      bool similar = false;
      for (int i = 0; i < args.Length; i++)
      {
        a = TelefonNummerComperator.IstTelefonnummer(args[i]);
        switch (a)
        {
          case T_MatchResult.MatchResult_Equal:
            return a;

          case T_MatchResult.MatchResult_Similar:
            similar = true;
            break;
        }
      }
      if (similar)
        return T_MatchResult.MatchResult_Similar;
      return T_MatchResult.MatchResult_NotEqual;
    }

    private static T_MatchResult MatchTelefon_H(
      XmlElementKunde Kunde,
      Anrufmonitor.Base.CTelefonNummerComperator TelefonNummerComperator)
    {
      T_MatchResult a;
      a = MatchTelefon_StrArrayArg(TelefonNummerComperator, Kunde.m_XmlTel1.Value, Kunde.m_XmlTel2.Value, Kunde.m_XmlTelMobil.Value, Kunde.m_XmlTelPriv.Value, Kunde.m_XmlTelSonst.Value);
      return a;
    }

    private static T_MatchResult MatchTelefon_H(
      XmlElementAnsprechpartner AP,
      Anrufmonitor.Base.CTelefonNummerComperator TelefonNummerComperator)
    {
      T_MatchResult a;
      a = MatchTelefon_StrArrayArg(TelefonNummerComperator, AP.m_XmlTel.Value, AP.m_XmlTelMobil.Value);
      return a;
    }

    public static Anrufmonitor.Base.CMatchTelefonResult? Match(
      XmlElementKunde Kunde,
      Anrufmonitor.Base.CTelefonNummerComperator TelefonNummerComperator)
    {
      Anrufmonitor.Base.CMatchTelefonResult? similarResult = null;
      // The customer's own numbers are checked before any contact person's, so an Equal there wins
      // even if a contact person also matches.
      T_MatchResult result = MatchTelefon_H(Kunde, TelefonNummerComperator);
      switch (result)
      {
        case T_MatchResult.MatchResult_Equal:
          return new Anrufmonitor.Base.CMatchTelefonResult(Kunde, null, result);

        case T_MatchResult.MatchResult_Similar:
          // A Similar result records no contact person.
          similarResult = new Anrufmonitor.Base.CMatchTelefonResult(Kunde, null, result);
          break;
      }
      foreach (XmlElementAnsprechpartner xmlElementAnsprechpartner in Kunde.m_XmlAPArray.GetList())
      {
        result = MatchTelefon_H(xmlElementAnsprechpartner, TelefonNummerComperator);
        switch (result)
        {
          case T_MatchResult.MatchResult_Equal:
            return new Anrufmonitor.Base.CMatchTelefonResult(Kunde, xmlElementAnsprechpartner, result);

          case T_MatchResult.MatchResult_Similar:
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
