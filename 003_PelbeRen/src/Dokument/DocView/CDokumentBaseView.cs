/*
 * Shows a document's paragraphs as a list of text lines and builds the document's menu. RenderText
 * takes the paragraphs from GetAbsaetze and filters them with ShowAbsatz. Each paragraph becomes
 * either one graphic line or word-wrapped text lines sized for 80% of the view width, and the
 * result goes into m_TextZeilenArray. Rendering runs synchronously during the data load, and again
 * on a background task when the rounded width changes after the page has appeared; an Interlocked
 * flag lets only one render run at a time. Selecting a line opens its graphic or calls a paragraph
 * hook, and keeps the line's index so the list can scroll back to it when the page appears again.
 */
using PelbeRen.Dokument.XMLElement;
using PelbeRen.Kunden.Pages;
using PelbeRen.Kunden.XMLElement;
using PelbeRen.Pages;
using ObbeNex.Base;
using ObbeNex.XMLHelper;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using WebServerBase.Pages;

namespace PelbeRen.Dokument.DocView
{
    public class CDokumentBaseView : CDokumentBaseTextZeilenView, PelbeRen.Base.IErinnerungErstellen
    {
        /// <summary>
        /// Index into m_TextZeilenArray of the last selected line; OnAfterAppearing reads it once
        /// to scroll back to that line, and -1 means nothing is pending.
        /// </summary>
        int m_IndexShowItemAfterNextAppearing = -1;
        protected CDokumentBaseDoc m_DokumentBaseDoc;

        /// <summary>
        /// Set by the first RenderText; OnSizeAllocated re-renders only after this is true, so a
        /// resize before the first load starts no render.
        /// </summary>
        bool m_bHasTextRendered = false;
        /// <summary>
        /// 0 while no render runs and 1 during one; it is swapped with Interlocked.Exchange so a
        /// second concurrent RenderText returns at once.
        /// </summary>
        int m_InRenderText = 0;

        public CDokumentBaseView(CDokumentBaseDoc _Doc) : base(_Doc)
        {
            this.m_ToolbarOben.m_bHasMenuOption = true;
            this.m_DokumentBaseDoc = _Doc;

            this.m_ListView.ItemSelected += ListView_ItemSelected;
        }

        /// <summary>
        /// Returns a new list filled from the document's paragraphs; overrides can change which
        /// paragraphs are rendered and in what order.
        /// </summary>
        protected virtual List<XmlElementAbsatzItem> GetAbsaetze()
        {
            List<XmlElementAbsatzItem> _Arr = new List<XmlElementAbsatzItem>();
            _Arr.AddRange(this.m_DokumentBaseDoc.m_Daten.m_XmlAbsaetze.m_XmlAbsaetze.GetList());

            return _Arr;
        }

        /// <summary>
        /// Filter hook that RenderText calls for each paragraph; the base version keeps every
        /// paragraph.
        /// </summary>
        protected virtual bool ShowAbsatz(XmlElementAbsatzItem xmlAbsatz)
        {
            return true;
        }

        /// <summary>
        /// Splits the paragraph text at '\n' and wraps each part, so an explicit break always
        /// starts a new row, and an empty part stays as one empty row. Every row keeps a reference
        /// to its paragraph so that selecting it works.
        /// </summary>
        protected virtual List<CTextZeile> GetText(XmlElementAbsatzItem XmlAbsatz, double LineWidth)
        {
            string[] _ArrZeilen = XmlAbsatz.m_XmlText.Value.Split('\n');
            List<CTextZeile> _ArrTextZeilen = new List<CTextZeile>();
            foreach (string _ZeilenText in _ArrZeilen)
            {
                List<string> _ArrZeilenuZeile = Zeilenumbruch(_ZeilenText, LineWidth);
                foreach (string _Zeile in _ArrZeilenuZeile)
                {
                    _ArrTextZeilen.Add(new CAbsatzTextZeile(_Zeile, XmlAbsatz));
                }
            }
            return _ArrTextZeilen;
        }

        private List<string> Zeilenumbruch(string TextZeile, double LineWidth)
        {
            List<string> _ArrTextZeilen = new List<string>();

            // A width of 0.1 or less, as when the view has no positive width yet, or an empty text
            // gives the line back unwrapped.
            if (LineWidth <= 0.1 || string.IsNullOrEmpty(TextZeile))
            {
                _ArrTextZeilen.Add(TextZeile);
            }
            else
            {
                double _FontFactorAvChar = 0.5;
                int _FontSize = CCommon.DefaultCtrlFontSize;
                // Example: a width of 300 with a font size of 15 gives 300 / (0.5 * 15) = 40
                // characters per line; the result is never below 1.
                int _AnzCharPerLine = Math.Max(1, (int)(LineWidth / (_FontFactorAvChar * _FontSize)));
                var _Zeile = new System.Text.StringBuilder();
                var _Rest = new System.Text.StringBuilder(TextZeile);

                // Counts the characters on the current line plus one separator per word. Trace
                // with 10 per line and "aaa bbb cccc": aaa brings the count to 4 and bbb to 8.
                // Adding cccc would reach 13, so "aaa bbb" is emitted and "cccc" starts the next
                // line with a count of 4.
                int _DifCharPerLine = 0;
                while (_Rest.Length > 0)
                {
                    var _Word = RemoveNextWord(_Rest);
                    if (_DifCharPerLine + _Word.Length + 1 > _AnzCharPerLine)
                    {
                        _ArrTextZeilen.Add(_Zeile.ToString());
                        // A word longer than a whole line is cut into chunks of exactly
                        // _AnzCharPerLine characters, and the remainder starts the next line.
                        // _AnzCharPerLine is at least 1, so every pass shortens the word.
                        while(_Word.Length > _AnzCharPerLine)
                        {
                            _ArrTextZeilen.Add(_Word.Substring(0, _AnzCharPerLine));
                            _Word = _Word.Remove(0, _AnzCharPerLine);
                        }
                        _Zeile = new StringBuilder();
                        _Zeile.Append(_Word);
                        // The carried-over word starts the count without a separator, unlike the
                        // +1 in the other branch.
                        _DifCharPerLine = _Word.Length;
                    }
                    else
                    {
                        // No space is added before the first word of a line.
                        if (_DifCharPerLine > 0)
                            _Zeile.Append(" ");
                        _Zeile.Append(_Word);
                        _DifCharPerLine += _Word.Length + 1;
                    }
                }
                // Emits the last, unfinished line.
                if (_Zeile.Length > 0)
                {
                    _ArrTextZeilen.Add(_Zeile.ToString());
                }
            }

            return _ArrTextZeilen;
        }

        /// <summary>
        /// Removes leading whitespace from the builder, then moves characters into the returned
        /// word up to the next whitespace. The builder is changed in place, and the whitespace
        /// after the word is dropped on the next call. Returns an empty string when only whitespace
        /// remains.
        /// </summary>
        static string RemoveNextWord(StringBuilder Text)
        {
            StringBuilder outWord = new StringBuilder();
            while (Text.Length > 0)
            {
                if (char.IsWhiteSpace(Text[0]))
                    Text.Remove(0, 1);
                else
                    break;
            }

            while (Text.Length > 0)
            {
                char _CHar = Text[0];
                if (char.IsWhiteSpace(_CHar))
                    break;
                else
                {
                    Text.Remove(0, 1);
                    outWord.Append(_CHar);
                }
            }

            return outWord.ToString();
        }

        protected virtual void AfterRenderText()
        {
            // CWird nach dem Schreiben der Zeilen aufgerufen, Hier könnten bekannte Textzeilen markiert werden (Fehlermeldungen)
        }

        protected virtual void RenderText(double LineWidth)
        {
            // Stores the full view width, not LineWidth, so that OnSizeAllocated compares like
            // with like. This runs before the guard, so a call that is skipped also updates it.
            m_dLastRenderTextWidth = base.Width;

            this.m_bHasTextRendered = true;     // Wird hier gesetzt, da es dann auch widder entfernt werden kann

            // Takes the guard; if a render is already running, this call returns without building
            // anything.
            int ExchangedState = Interlocked.Exchange(ref this.m_InRenderText, 1);
            if (ExchangedState != 0)
                return;

            // The old list is replaced with a new one rather than cleared, so the list object
            // handed out earlier is not emptied while this runs.
            this.m_TextZeilenArray = new List<CTextZeile>();

            List<XmlElementAbsatzItem> _ArrAbsaetze = GetAbsaetze();
            foreach(XmlElementAbsatzItem _Absatz in _ArrAbsaetze)
            {
                if (ShowAbsatz(_Absatz))
                {
                    // A paragraph with a non-empty graphic value becomes one graphic line, and its
                    // text is not rendered.
                    if (_Absatz.m_XmlGrafik.Value.Length > 0)
                        this.m_TextZeilenArray.Add(new CAbsatzTextZeile(_Absatz.m_XmlGrafik, _Absatz));
                    else
                        this.m_TextZeilenArray.AddRange(GetText(_Absatz, LineWidth));
                }
            }
            // Restores the flag to ExchangedState, which is 0 here because any other value
            // returned earlier.
            Interlocked.Exchange(ref this.m_InRenderText, ExchangedState);
            // Called only after the guard has been released.
            AfterRenderText();
        }

        protected override void LadeDaten_CanBlock()
        {
            base.LadeDaten_CanBlock();
            // Renders synchronously after the base load, at 80% of the current width; if the width
            // is not yet positive, the lines are left unwrapped.
            RenderText(0.8 * this.Width);

        }

        /// <summary>
        /// Runs the wrapping on a thread-pool task so it does not block the caller, then shows the
        /// data and passes the new lines to the list view.
        /// </summary>
        protected async System.Threading.Tasks.Task RenderTextNow()
        {
            ShowProgress();
            await System.Threading.Tasks.Task.Run(() =>
            {
                this.RenderText(0.8 * this.Width);
            });
            ShowDataImmediate();
            this.m_ListView.SetGesamtArray(this.m_TextZeilenArray);
        }

        /// <summary>
        /// Full view width at the last RenderText, compared against new sizes in OnSizeAllocated.
        /// </summary>
        double m_dLastRenderTextWidth = 0;
        protected override async void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Both widths are rounded to whole units, so 359.6 and 360.4 both give 360 and cause
            // no re-render; height changes never re-render.
            int iWidth = (int)(0.5 + m_dLastRenderTextWidth);

            int iNewWidth = (int)(0.5 + width);

            // Re-renders only after OnAppearing has run and a first render has happened.
            if (this.bOnAppearingCalled)
                if (this.m_bHasTextRendered && iWidth != iNewWidth)
                {
                    await RenderTextNow();
                }

        }

        protected virtual void AddMenuKundendaten()
        {
            AddMenuButton("Kundendaten", () => { OnMenuKundendaten(); });
        }

        protected virtual void AddMenuNotizen()
        {
            if (m_DokumentBaseDoc.HabeNotizen())
                AddMenuButton("Notizen", () => { OnMenuNotizen(); });
        }

        protected virtual void AddMenuSonstDateien()
        {
            if (m_DokumentBaseDoc.HabeSonstigeDateien())
                AddMenuButton("sonst. Dateien", () => { OnMenuSonstDateien(); });

        }


        protected virtual void AddMenuTextbausteine()
        {
            if (this.m_DokumentBaseDoc.m_Daten.m_XmlTextbausteine.GetList().Count > 0)
                AddMenuButton("Textbausteine", () => { OnMenuTextbausteine(); });
        }

        /// <summary>
        /// Entries are added in this order: Kundendaten always, then Notizen, Textbausteine and
        /// sonst. Dateien only when the document has such data, then the reminder entries.
        /// </summary>
        protected override void AddMenueEintraege()
        {
            AddMenuKundendaten();
            AddMenuNotizen();
            AddMenuTextbausteine();

            AddMenuSonstDateien();

            GetErinnerungErstellenDaten().AddMenueEintraege(this);
        }

        public XmlElementKunde GetKunden()
        {
            return m_DokumentBaseDoc.GetKunden();
        }

        void OnMenuKundendaten()
        {
            StartNewPage(new PageKundenContent(GetKunden()));
        }

        void OnMenuNotizen()
        {
            StartNewPage(new PageNotizen(m_DokumentBaseDoc.m_Daten.m_XmlNotizen.GetList()));
        }

        void OnMenuSonstDateien()
        {
            StartNewPage(new PageSonstigeDateien(m_DokumentBaseDoc.m_Daten.m_XmlSonstigeDateien.GetAsValueListString(), "Dok"));
        }

        void OnMenuTextbausteine()
        {
            StartNewPage(new PageTextbausteine(m_DokumentBaseDoc.m_Daten.m_XmlTextbausteine.GetList()));
        }

        /// <summary>
        /// A cleared selection passes null; OnItemSelected then stores -1 and neither branch runs,
        /// since the line list holds no null entries.
        /// </summary>
        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            OnItemSelected((CTextZeile)e.SelectedItem);
        }

        protected virtual void OnAbsatzSelected(XmlElementAbsatzItem XmlAbsatz)
        {

        }

        protected virtual void OnGrafikSelected(XmlElementDataValueString XmlGrafik)
        {
            StartNewPage(new ObbeNex.Pages.PageGrafikFromBase64(XmlGrafik.Value));
        }

        protected virtual void OnItemSelected(CTextZeile _Zeile)
        {
            this.m_IndexShowItemAfterNextAppearing = this.m_TextZeilenArray.IndexOf(_Zeile); // Zeile kann geändert werden da der Text hier neu gerendert werden kann
            // Graphic lines open the graphic page; other paragraph lines go to OnAbsatzSelected,
            // which does nothing in this class.
            if(_Zeile is CAbsatzTextZeile)
            {
                CAbsatzTextZeile _AbsatzZeile = (CAbsatzTextZeile)_Zeile;
                if (_AbsatzZeile.m_XmlGrafik != null)
                    OnGrafikSelected(_AbsatzZeile.m_XmlGrafik);
                else
                    OnAbsatzSelected(_AbsatzZeile.m_XmlAbsatz);
            }

        }

        public override string GetDatenstandTime()
        {
            return base.GetDatenstandLastWriteTime();
        }

        protected override async System.Threading.Tasks.Task OnAfterAppearing()
        {
            await base.OnAfterAppearing();
            // This is one-shot: the index is reset even when it is out of range, for example after
            // a re-render produced fewer lines.
            if (m_IndexShowItemAfterNextAppearing >= 0)
            {
                if (m_IndexShowItemAfterNextAppearing < m_TextZeilenArray.Count)
                {
                    CTextZeile _Zeile = m_TextZeilenArray[m_IndexShowItemAfterNextAppearing];
                    // Scrolls 500 ms later without animation; returning false stops the timer
                    // after one run.
                    Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
                    {
                        this.m_ListView.ScrollTo(_Zeile, ScrollToPosition.MakeVisible, false);
                        return false;
                    });
                }
                m_IndexShowItemAfterNextAppearing = -1;
            }
        }

        /// <summary>
        /// Builds reminder data with one document entry: the file name without extension, plus ".",
        /// plus the type. The text is "wegen &lt;singular name&gt;" followed by the file name on a
        /// new line. Only customers with a non-empty name are added, and a null list adds none.
        /// Example: base name A17 with type ABS gives the entry A17.ABS.
        /// </summary>
        public static PelbeRen.Base.CErinnerungErstellenDaten_Direkt GetErinnerungErstellenDaten(ObbeNex.Pages.PageBaseWithProgress Parent, string Filename, Base.CDocumentTyp DocumentTyp, List<XmlElementKunde> Kunden)
        {
            PelbeRen.Base.CErinnerungErstellenDaten_Direkt _Daten = new PelbeRen.Base.CErinnerungErstellenDaten_Direkt(Parent);
            string _Filename = CFileHelper.GetFilenameWithoutExtension(Filename);
            _Daten.m_Dokumente.Add(_Filename + "." + DocumentTyp.Type);
            _Daten.m_Text = string.Format("wegen {0}\n{1}", DocumentTyp.SingularName, _Filename);

            if (Kunden != null)
            {
                foreach (XmlElementKunde _Kz in Kunden)
                {
                    if (!string.IsNullOrEmpty(_Kz.GetName()))
                    {
                        _Daten.m_Kunden.Add(_Kz);
                    }
                }
            }

            return _Daten;
        }

        /// <summary>
        /// Fills the static builder from this view's document; AddMenueEintraege uses the result to
        /// add the reminder menu entries.
        /// </summary>
        public PelbeRen.Base.CErinnerungErstellenDaten GetErinnerungErstellenDaten()
        {
            return GetErinnerungErstellenDaten(this, m_DokumentBaseDoc.m_Filename, this.m_DokumentBaseDoc.m_DocumentTyp, this.m_DokumentBaseDoc.m_Daten.m_XmlKunden.GetList());
        }
    }
}
