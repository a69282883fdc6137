/*
 * Detail page for one appointment, built from tabs. PageTerminContentBase chooses the tabs from
 * the appointment's data: a content tab always comes first. Tabs for selected contact persons,
 * customers, other files and documents are added only when there is data for them.
 * PageTerminContent adds toolbar and menu entries depending on the current user's change and
 * delete rights for appointments. Edit, change status and move each open another page and then
 * remove this page from navigation. Delete shows CDialogCtrl_TerminLoeschen with this page, and
 * the public OnDeleteNow carries out the deletion.
 */
using System;
using System.Collections.Generic;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics.Text;

using ObbeNex;
using ObbeNex.XMLHelper;
using ObbeNex.Pages;
using ObbeNex.DocView;
using ObbeNex.Base;
using ObbeNex.Controls;

using WebServerBase.Zugriffsrechte;

using PelbeRen.Termine;
using PelbeRen.Termine.XMLElement;
using PelbeRen.Termine.DocView;
using PelbeRen.Termine.Base;

using PelbeRen.Kunden;
using PelbeRen.Kunden.XMLElement;
using PelbeRen.Kunden.Pages;

using PelbeRen.Dokument;
using PelbeRen.Dokument.Pages;
using PelbeRen.Dokument.XMLElement;

namespace PelbeRen.Termine.Pages
{
        //////////////////////////////////////////////////////////////////////
        public class PageTerminContent : PageTerminContentBase
        {
                //Member //////////////////////////////////////////////////////
                CTerminView m_TerminView;
                CTerminDoc m_TerminDoc;

                //Konstruktion //////////////////////////////////////////////////////
                public PageTerminContent(
                        CTerminView _TerminView, CTerminDoc _TerminDoc,
                        XmlElementTermin _Content)
                : base(_TerminView, _Content)
                {
                        m_ToolbarOben.m_bHasMenuOption = true;
                        m_TerminView = _TerminView;
                        m_TerminDoc = _TerminDoc;
                }

                #region BasisKlasse
                protected override void AddShortcutMenueEintraege()
                {
                        base.AddShortcutMenueEintraege();
                        // The access information for appointments is cast to
                        // CZugangsInformation_StammdatenBase. Change rights add the edit button,
                        // and delete rights add the trash button.
                        if (((CZugangsInformation_StammdatenBase)CZugangsrecht.Current.ZugangsInformation_Termine).m_HabeAendernZugang == true)
                        {
                                AddShortcutImageButton("ic_edit.png", OnEdit);
                        }
                        if (((CZugangsInformation_StammdatenBase)CZugangsrecht.Current.ZugangsInformation_Termine).m_HabeLoeschenZugang == true)
                        {
                                AddShortcutImageButton("trash.png", OnDelete);
                        }
                }

                protected override void AddMenueEintraege()
                {
                        // When m_Content.IstFreihalten() is true, no menu entries are added.
                        // Otherwise "Status ändern" and "Verschieben" need change rights.
                        if (m_Content.IstFreihalten() == false)
                        {
                                if (((CZugangsInformation_StammdatenBase)CZugangsrecht.Current.ZugangsInformation_Termine).m_HabeAendernZugang == true)
                                {
                                        AddMenuButton("Status ändern", OnStatusAendern);
                                        AddMenuButton("Verschieben", OnVerschieben);
                                }
                        }
                }
                #endregion
                /////////////////////////////////////////////////////
                private async void OnEdit()
                {
                        // Once StartNewPage's task completes, this page is taken out of the
                        // navigation stack, so the user does not return to it.
                        await StartNewPage(new CTerminView_Edit(m_TerminDoc, m_Content));
                        Navigation.RemovePage(this);
                }

                /////////////////////////////////////////////////////
                private async void OnStatusAendern()
                {
                        await StartNewPage(new CTerminView_ChangeStatus(m_TerminDoc, m_Content));
                        Navigation.RemovePage(this);
                }

                /////////////////////////////////////////////////////
                private async void OnVerschieben()
                {
                        await StartNewPage(new CTerminView_TerminVerschieben(m_TerminDoc, m_Content));
                        Navigation.RemovePage(this);
                }

                //////////////////////////////////////////////////////
                private void OnDelete()
                {
                        // Deletion is not done here; this only shows the dialog, which is given
                        // this page and the appointment.
                        ShowDialog(new CDialogCtrl_TerminLoeschen(this, m_Content));
                }

                /// <summary>
                /// async void, so callers cannot await the result. On success the page closes;
                /// otherwise the error is shown using m_TerminView.
                /// </summary>
                public async void OnDeleteNow(XmlElementTermin Content)
                {
                        CSuccessResult LoeschenResult = await m_TerminDoc.OnNewItemMain(Content, null, false);
                        if (CSuccessResult.Success(LoeschenResult) == true)
                        {
                                await CloseNow();
                        }
                        else
                        {
                                await CSuccessResult.ShowFehlermeldung(LoeschenResult, m_TerminView);
                        }
                }
        }

        //////////////////////////////////////////////////////////////////////
        public class PageTerminContentBase : CBaseTabbedView
        {
                //Interne Daten //////////////////////////////////////////////////////
                protected XmlElementTermin m_Content;
                protected CTerminView m_TerminView;

                //Konstruktion //////////////////////////////////////////////////////
                public PageTerminContentBase(CTerminView _TerminView, XmlElementTermin _Content)
                {
                        m_Content = _Content;
                        m_TerminView = _TerminView;
                }

                //Tabs /////////////////////////////////////////////////////
                protected override CTabHeaderCtrlItem AddTabs(List<CTabHeaderCtrlItem> Array)
                {
                        // Added first, so Array[0] is this content tab as long as Array was empty
                        // on entry.
                        Array.Add(new CTabHeaderCtrlItem_Content_Termin(this, m_Content));

                        //Ansprechpartner
                        XmlElementKunde AnsprechpartnerKunden = new XmlElementKunde();
                        foreach (var Kunde in m_Content.m_XmlKundenArray.GetList())
                        {
                                foreach (var AP in Kunde.m_XmlAPArray.GetList())
                                {
                                        if (AP.m_XmlSelected.Value == true)
                                        {
                                                AnsprechpartnerKunden.m_XmlAPArray.GetList().Add(AP);
                                        }
                                }
                        }

                        // The contact person tab is added only when at least one contact person is
                        // selected.
                        if (AnsprechpartnerKunden.m_XmlAPArray.GetList().Count > 0)
                        {
                                Array.Add(new CTabHeaderCtrlItem_KundeAnsprechpartner(this, AnsprechpartnerKunden));
                        }

                        if (m_Content.m_XmlKundenArray.GetList().Count > 0)
                        {
                                Array.Add(new CTabHeaderCtrlItem_Content_ExterneKunden(this, m_Content.m_XmlKundenArray));
                        }
                        if (m_Content.m_XmlSonstigeDateien.GetList().Count > 0)
                        {
                                Array.Add(new CTabHeaderCtrlItem_DokSonstDateien(this, m_Content.m_XmlSonstigeDateien, "Termin"));
                        }
                        if (m_Content.m_XmlDokumente.GetList().Count > 0)
                        {
                                // Each document name becomes an attached-document item with only
                                // its name set, because that tab works on items rather than plain
                                // strings.
                                XmlElementAngehaengteDokumente Dokumente = new XmlElementAngehaengteDokumente();
                                foreach (string DokName in m_Content.m_XmlDokumente.GetList())
                                {
                                        XmlElementAngehaengtesDokumentItem Item = new XmlElementAngehaengtesDokumentItem();
                                        Item.m_XmlName.Value = DokName;
                                        Dokumente.GetList().Add(Item);
                                }
                                Array.Add(new CTabHeaderCtrlItem_AngehaengteDokumente(this, Dokumente));
                        }

                        // Returns the first entry of Array, which is not necessarily the tab added
                        // here if the caller passed a non-empty list.
                        return Array[0];
                }
        }
}
