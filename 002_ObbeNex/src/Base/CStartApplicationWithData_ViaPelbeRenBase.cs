/*
 * Dispatches a start command, received with a hint text and a file list, to the matching abstract
 * handler on a page; subclasses provide the handlers.
 */
using ObbeNex.Pages;
using Microsoft.Maui.Controls;

namespace ObbeNex.Base
{
    public abstract class CStartApplicationWithData_ViaPelbeRenBase
    {
        public string m_Befehl = "";
        public string m_Hinweistext = "";
        public string m_Dateien = "";
        public CStartApplicationWithData_ViaPelbeRenBase(string _Befehl, string _Hinweistext, string _Dateien)
        {
            m_Befehl = _Befehl;
            m_Hinweistext = _Hinweistext;
            m_Dateien = _Dateien;
        }
        public void BehandleStartViaPelbeRen(PageBaseWithProgress pg)
        {
            // Commands are compared exactly and case-sensitively; an unknown command shows an
            // alert titled with the command itself.
            if (m_Befehl.Equals("Terminnotiz"))
            {
                OnTerminnotiz(pg);
            }
            else if (m_Befehl.Equals("iMail"))
            {
                OnInterneMail(pg);
            }
            else if (m_Befehl.Equals("iMailDocChat"))
            {
                // A semicolon in the file list means more than one file, and the document chat
                // takes a single document only, so an alert is shown instead.
                if (m_Dateien.Contains(";"))
                {
                    pg.DisplayAlert("Hinweis", $"Es wird nur der Chat bzgl. eines Dokumentes unterstützt.", "OK");
                }
                else
                {
                    OnInterneMailDocChat(pg);
                }
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    pg.DisplayAlert(m_Befehl, "unbekannter Befehl", "OK");
                });
            }
        }
        protected abstract void OnTerminnotiz(PageBaseWithProgress pg);
        protected abstract void OnInterneMail(PageBaseWithProgress pg);
        protected abstract void OnInterneMailDocChat(PageBaseWithProgress pg);
    }
}
