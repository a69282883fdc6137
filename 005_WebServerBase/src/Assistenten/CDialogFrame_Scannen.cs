/*
 * A frameless dialog frame whose only content is a button; clicking it calls OnScanneQRCode on the
 * login step passed to the constructor.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using Microsoft.Maui.Controls;

namespace WebServerBase.Assistenten
{
  public class CDialogFrame_Scannen : CDialogFrame
  {
    CStartButton m_BtnScannen;
    CAssistentSchritt_Zugangsdaten_WebServer_Login m_Parent;

    public CDialogFrame_Scannen(CAssistentSchritt_Zugangsdaten_WebServer_Login m_Parent) : base("")
    {
      m_bShowRahmen = false;
      this.m_BtnScannen = new CStartButton("Scanne Login-QR-Code", m_Parent.OnScanneQRCode); // qr Code scannen
    }

    protected override View CreateContent()
    {
      return m_BtnScannen.GetMainView();
    }
  }
}
