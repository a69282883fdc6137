/*
 * Page shown when a phone number contains characters that don't belong to a number. It shows the
 * original text and an entry with a telephone keyboard, prefilled with the number passed in.
 * Pressing the start button checks the entry again. If the number is valid it starts the call and
 * closes the page; otherwise it puts the checker's result back into the entry and shows a toast.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using PlattformSpecific.NotificationImpl;

namespace ObbeNex.Pages
{
  public class PageEditTelNrBeforeCall : CBaseView
  {
    private Entry m_Input;

    private string m_Original;
    private const string MainMessage = "Es wurden nicht zu einer Telefonnummer gehörende Zeichen entdeckt.";

    public PageEditTelNrBeforeCall(string _TelNr, string _Original)
    {
      m_Input = CCommon.CreateEntry(_TelNr);
      m_Input.Keyboard = Keyboard.Telephone;
      m_Original = _Original;
    }

    protected override void AddContent(bool bIsHoriz, CStackLayout Parent)
    {
      Parent.Add(CCommon.CreateTextLabel(MainMessage));
      Parent.Add(CCommon.CreateTextLabel(m_Original));
      Parent.Add(new CBoxView() { HeightRequest = CCommon.DefaultCtrlFontSize });
      Parent.Add(m_Input);


      CStartButton obStarte = new CStartButton("Anruf starten", OnAnrufStarten, null);
      Parent.Add(obStarte.GetMainView(null));
    }

    private void OnAnrufStarten()
    {
      CFrameContent_ActionListItem_Tel tel = new CFrameContent_ActionListItem_Tel(this, "", m_Input.Text);
      string? ungueltig = tel.HatUngueltigeZeichen();
      // A non-null result means invalid characters remain, so the page stays open for another
      // edit.
      if (ungueltig != null)
      {
        m_Input.Text = ungueltig;
        CNotificator.DoShowToast(MainMessage, ToastNotificatorDuration.Short);
      }
      else
      {
        tel.DoAction();
        OnPageSchliessen();
      }
    }
  }
}
