/*
 * Offers the connection types as a radio-button dialog titled "Abgleich", starting with Unbekannt
 * selected. The options come from CVerbindungsTypItem, and the email-only choice depends on a
 * constructor flag.
 */
using ObbeNex.Controls;
using System.Collections.Generic;


namespace WebServerBase.Zugangsdaten
{
  public class CZugangsdatenTypeEingabe : CDialogFrame_Radiobuttons<T_VerbindungsTyp, CVerbindungsTypItem>
  {
    public const string m_NameMFWebServer = "MF WebServer";
    public const string m_NamePelbeRenKonverter = "MF MobilKonverter";
    public const string m_NameNurEmail = "nur Email";
    private bool m_bSupportTypNurEmail;

    public CZugangsdatenTypeEingabe(bool _bSupportTypNurEmail) : base(T_VerbindungsTyp.Unbekannt, "Abgleich" )
    {
      m_bSupportTypNurEmail = _bSupportTypNurEmail;
    }

    /// <summary>
    /// The flag given at construction decides what the item list gets to include, so it must be set
    /// before the dialog asks for data.
    /// </summary>
    protected override List<CVerbindungsTypItem> GetData()
    {
      return CVerbindungsTypItem.GetListe( m_bSupportTypNurEmail );
    }

    protected override T_VerbindungsTyp GetType(CVerbindungsTypItem Item)
    {
      return Item.m_Typ;
    }

    /// <summary>
    /// Plain enum equality is enough to find the radio button that belongs to the current value.
    /// </summary>
    protected override bool IsEqual(T_VerbindungsTyp e1, T_VerbindungsTyp e2)
    {
      return e1 == e2;
    }
  }
}
