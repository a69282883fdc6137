/*
 * Base page for showing a document. It owns the document, offers save, cancel and e-mail actions
 * based on the modified flag, and can open a file by itself. When FileNameToOpen is set,
 * LadeDaten_CanBlock opens that file synchronously and stores the result; OnAfterAppearing later
 * reports a failure and closes the page. Closing saves a modified document first, and a refresh
 * reopens the current file and closes the page if that fails. Flags set from outside let
 * OnAppearing trigger a delayed refresh or remove the page.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.AssistentBase;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using System;
using System.Threading.Tasks;

namespace ObbeNex.DocView
{
        public class CView : CContentView
        {
                /// <summary>
                /// The constructor replaces a null document with CEmptyDocument, so the methods
                /// below use m_Doc without a null check.
                /// </summary>
                protected CDocument m_Doc;

                /// <summary>
                /// Kann von Außen gesetzt werden, wenn die View nicht über das Öffnen eines Dokumentes gestartet wird. 
                /// </summary>
                public string FileNameToOpen;

                /// <summary>
                /// Result of opening FileNameToOpen, set in LadeDaten_CanBlock and read in
                /// OnAfterAppearing; it stays null when no file was given.
                /// </summary>
                protected CSuccessResult m_OpenSuccessResult;
                public CView(CDocument _Doc)
                {
                        m_Doc = _Doc;
                        if (m_Doc == null)
                        {
                                m_Doc = new CEmptyDocument();
                        }

                        base.Title = m_Doc.m_Filename;

                        // Only documents that support e-mailing get the menu option on the top
                        // toolbar; AddMenueEintraege checks the same condition for its entry.
                        if (m_Doc.SupportEmailProjektData()) 
                        {
                                m_ToolbarOben.m_bHasMenuOption = true;
                        }
                }

                /// <summary>
                /// A failure is reported before the result is returned, and the data is shown again
                /// whether or not the save worked.
                /// </summary>
                protected async Task<CSuccessResult> OnFileSave()
                {
                        ShowProgress();

                        var Result = await m_Doc.OnSaveDocument();
                        if (!CSuccessResult.Success(Result))
                        {
                                await CSuccessResult.ShowFehlermeldung(Result, this);
                        }
                        ShowData();
                        return Result;
                }


                protected override void AddMenueEintraege()
                {
                        if (m_Doc.SupportEmailProjektData())
                        { 
                                AddMenuButton("Mail an CALRIRO-Programme", () =>
                                {
                                        SendEmailProjektData();
                                        ShowData();
                                });
                        }
                }


                protected override void AddMenueEintraege_Ende()
                {
                        // Cancel is offered only while there are unsaved changes.
                        if (m_Doc.IsModified())
                        {
                                AddMenuButton("Abbrechen", OnAbbrechenWithoutSave);
                        }
                }        

                protected override void AddShortcutMenueEintraege()
                {
                        base.AddShortcutMenueEintraege();
                        // The save button appears only for a modified document.
                        if (m_Doc.IsModified())
                        {
                                AddShortcutImageButton("speichern.png", async () => { await OnFileSave(); });
                        }
                }

                private async void OnAbbrechenWithoutSave()
                {
                        if (m_Doc.IsModified())
                        {
                                if (!await DisplayAlert("Achtung", "Dokument wurde noch nicht gesichert.\nWirklich ohne Speichern abbrechen?", "Ja", "Nein"))
                                {
                                        return;
                                }
                                // After the user confirms, the modified flag is cleared, so
                                // CanClosePage, if it is consulted while closing, returns true
                                // without saving.
                                m_Doc.SetModified(false);
                        }
                        OnPageSchliessen();
                }

                public override bool CanTerminatedPageSafely(out string Meldung)
                {
                        if (!base.CanTerminatedPageSafely(out Meldung)) 
                                return false;

                        // A modified document still returns true here; only the message is
                        // cleared.
                        if (m_Doc.IsModified())
                        {
                                Meldung = "";
                        }
                        return true;
                }
                public override void OnStopApplicationNow()
                {
                        base.OnStopApplicationNow();
                }

                protected override async Task<bool> CanClosePage()
                {
                        // Short-circuit: an unmodified page closes at once, while a modified one
                        // is saved first and stays open if saving fails.
                        return (!m_Doc.IsModified() || CSuccessResult.Success(await OnFileSave()));
                }


                protected virtual string GetEmailBody()
                {
                        return "";
                }

                protected virtual string CheckEMailVersand()
                {
                        // A null or empty return allows sending; any other text is shown as the
                        // reason for refusing.
                        if (m_Doc.IsModified())
                        {
                                return "Bitte speichern Sie zuerst das Dokument.";
                        }
                        return null;
                }

                protected virtual void OnMailGestartetSuccess()
                {
                        
                }

                    protected virtual async Task SendEmailProjektData()
                {
                        string Fehler = CheckEMailVersand();
                        if (!string.IsNullOrEmpty(Fehler))
                        {
                                DisplayAlert("Achtung", Fehler, "Ok");
                                return;
                        }

                        CEmail Email = new CEmail();
                        Email.m_Body = GetEmailBody();
                        Email.m_Subject = m_Doc.m_Filename;
                        // The document's file path is attached and its filename becomes the
                        // subject; the body comes from GetEmailBody, which is empty unless
                        // overridden.
                        Email.m_Attachment = m_Doc.GetFilePathName();

                        if (await Email.Sende(this))
                        { 
                                // Runs only when Sende reports success.
                                OnMailGestartetSuccess();
                        }
                }







                protected override void LadeDaten_CanBlock()
                {
                    // Opening is done by blocking on the task, since this hook may block. An
                    // exception skips the base data loading and is kept as an error result.
                    if (FileNameToOpen != null)
                    {
                            try
                            {
                                var Task = m_Doc.OnOpenDocument(FileNameToOpen);
                                Task.Wait();
                                m_OpenSuccessResult = Task.Result;
                            }
                            catch(Exception e)
                            {
                                m_OpenSuccessResult = CSuccessResult.Fehler(e.Message);
                                return;
                            }
                    }

                    base.LadeDaten_CanBlock();
                }

                protected override async Task OnAfterAppearing()
                {
                    // A failed open shows its message and closes the page before the base
                    // appearing logic continues.
                    if (m_OpenSuccessResult != null && !CSuccessResult.Success(m_OpenSuccessResult))
                    {
                            await CSuccessResult.ShowFehlermeldung(m_OpenSuccessResult, this);
                            await CloseNow();
                    }
                    await  base.OnAfterAppearing();
                }



                /// <summary>
                /// Zeile, die oberhalb des Dokumentes angezeigt wird, kann neu implementiert werden. Bsp "Rechnung 2023-23"
                /// </summary>
                public override string GetPageSubTitle()
                {
                        return CFileHelper.GetFilenameWithoutExtension(m_Doc.m_Filename);
                }
               /// <summary>
               /// Liefert das File-Object zum aktuellen Dokument.
               /// Virtuell. Kann verwendet werden, um polymorphen Zugriff zu bekommen, wenn das Dokument ebenfalls Polymorph ist
               /// </summary>
                protected virtual MFFSFile GetCurrentFileObject()
        {
                // Looks the file up by the document's current filename.
                return m_Doc.GetFile(m_Doc.m_Filename);
        }


                /// <summary>
                /// Ruft OnOpenDocument auf
                /// </summary>
                protected virtual async Task<CSuccessResult> ReopenCurrentDocument()
                {
                        return await m_Doc.OnOpenDocument(m_Doc.m_Filename);
                }

                    public async override Task DoAktualisierungDirect(bool bResetAll, bool bIgnoreMeteredOderAusgeschaltet)
                    {
                            await base.DoAktualisierungDirect(bResetAll, bIgnoreMeteredOderAusgeschaltet);

                            // The reopen runs after the base refresh. The warning button is
                            // updated even when the reopen fails, and the page is then closed.
                            var Result = await ReopenCurrentDocument();

                            UpdateBtnWarnung();

                            if (!CSuccessResult.Success(Result))
                            {
                                    await CloseNow();
                            }
                    }

                    protected virtual string GetAktualisierungDirectZusatzTitle() 
                    { 
                            return "Aktualisiere Daten am Server"; 
                    }


                public bool m_bDoAktualisierungInOnAppAppearing;
                public bool m_bCloseInOnAppAppearing;
                protected void AnwendenDoAktualisierungInOnAppAppearing(long WarteZeitInMilliSeconds = 250)
                {
                        // Clearing the flag before starting the timer makes the refresh run once
                        // for each time the flag is set. The callback returns false, so the timer
                        // fires only once, after 250 ms by default.
                        if(m_bDoAktualisierungInOnAppAppearing)
                        {
                                m_bDoAktualisierungInOnAppAppearing = false;
                                Device.StartTimer(TimeSpan.FromMilliseconds(WarteZeitInMilliSeconds), () => 
                                {
                                        DoAktualisierungDirect(false, false);
                                        return false;
                                } );
                        }
                }

                protected override void OnAppearing()
                {
                        base.OnAppearing();

                        // A pending refresh takes precedence. The close flag is checked only when
                        // no refresh is pending, and it is not cleared here.
                        if (m_bDoAktualisierungInOnAppAppearing)
                        {
                                AnwendenDoAktualisierungInOnAppAppearing(250);
                        }
                        else
                        {

                                if (m_bCloseInOnAppAppearing)
                                {

                                        // The page is removed from the navigation stack 250 ms
                                        // later, not during OnAppearing itself.
                                        Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
                                        {
                                               Navigation.RemovePage(this);
                                               return false;
                                        }
                                        );
                                }
                        }
                }
                /// <summary>
                /// Liefert den Datenstand anhand der letzten Schreibzeit des Dokumentes
                /// </summary>
                protected string GetDatenstandLastWriteTime()
                {
                        // Returns null when no document is set.
                        if (m_Doc == null) return null;

                        return m_Doc.GetDatenstandLastWriteTime();
                }
            }
}
