/*
 * A wizard step where the connection type is chosen. Its content is the type input, built with the
 * parent's email-only setting, followed by the parent's hints. CanLeave first returns any
 * objection the parent raises for the chosen type, then rejects Unbekannt, and only then defers to
 * the base check.
 */
using ObbeNex.AssistentBase;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WebServerBase.Assistenten
{
  public class CAssistentSchritt_Zugangsdaten_Type : CAssistentSchritt_BaseDialog
  {
    public Zugangsdaten.CZugangsdatenTypeEingabe m_TypeEingabe;

    private CAssistentMainPage_Zugangsdaten m_ParentZugangsdaten;

    public CAssistentSchritt_Zugangsdaten_Type(CAssistentMainPage_Zugangsdaten _Parent) : base(_Parent, "Verbindungstyp")
    {
      m_ParentZugangsdaten = _Parent;

      m_TypeEingabe = new Zugangsdaten.CZugangsdatenTypeEingabe(m_ParentZugangsdaten.SupportTypNurEmail());
    }

    protected override void GetContentList(List<CDialogFrame> content)
    {
      content.Add(m_TypeEingabe);
      m_ParentZugangsdaten.AddHinweise(content);
    }

    public override async Task<CSuccessResult> CanLeave()
    {
     
      // A non-empty string from the parent blocks leaving with that text as the error.
      string strError = await m_ParentZugangsdaten.KannWaehlenVerbindungstyp( m_TypeEingabe.m_Typ);
      if (!string.IsNullOrEmpty(strError))
        return CSuccessResult.Fehler(strError);
      
      if (m_TypeEingabe.m_Typ == Zugangsdaten.T_VerbindungsTyp.Unbekannt)
        return CSuccessResult.Fehler("Bitte einen Verbindungstyp wählen");

      return await base.CanLeave();
    }
  }
}
