/*
 * Opens an MFFS file in an external app. It copies the file to the app cache directory under its
 * own name and hands that copy to the platform code. LadeDaten_CanBlock does the copy and records
 * any problem in m_Fehlermeldung. UpdateUI then either launches the app and closes the page, or
 * shows the error in the label.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using Microsoft.Maui.Storage;
using PlattformSpecific;

namespace ObbeNex.Pages
{
  public class PageOpenInExternalApp : CBaseView
  {
    private MFFSFile m_SrcFile;
    private MFFSFile m_TmpFile;
    private string? m_Fehlermeldung;

    private CLabel m_lblFehlermeldung;

    public PageOpenInExternalApp(MFFSFile _SrcFile)
    {
      m_SrcFile = _SrcFile;
    }

    protected override void LadeDaten_CanBlock()
    {
      try
      {
        if (CPlattformSpecific.SupportOpenInExternalApp())
        {
          m_TmpFile = new MFFSFile(Path.Combine(FileSystem.CacheDirectory, m_SrcFile.Name));
          // Removes any existing file of the same name first, so the copy can be written.
          m_TmpFile.DeleteIfExists();
          var pNewFile = m_SrcFile.CopyTo(m_TmpFile.FullName);
          if (pNewFile == null || pNewFile.Exists == false)
          {
            m_Fehlermeldung = "Fehler beim Bereitstellen der Datei.";
          }
        }
        else
        {
          m_Fehlermeldung = "Dieses Feature wird auf dieser Plattform nicht unterstützt.";
        }
      }
      catch (Exception e)
      {
        m_Fehlermeldung = "Fehler beim Bereitstellen der temp. Datei.\n" + e.Message;
      }
    }

    protected override void UpdateUI()
    {
      base.UpdateUI();
      // When an error was already recorded, the && stops early, so m_TmpFile is not used; it stays
      // unset on platforms without support. A failed launch fills m_Fehlermeldung through the out
      // parameter.
      if (string.IsNullOrEmpty(m_Fehlermeldung) && CPlattformSpecific.OpenInExternalApp(m_TmpFile.FullName, out m_Fehlermeldung))
      {
        CloseNow();
      }
      else
      {
        m_lblFehlermeldung.Text = m_Fehlermeldung;
      }
    }

    protected override void AddContent(bool bIsHoriz, CStackLayout Parent)
    {
      m_lblFehlermeldung = CCommon.CreateLabel("");
      Parent.Add(m_lblFehlermeldung);
    }

    public override string GetPageSubTitle()
    {
      return "Datei bereitstellen";
    }
  }
}
