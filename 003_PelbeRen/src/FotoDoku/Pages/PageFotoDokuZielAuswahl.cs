/*
 * Lets the user choose the target that a FotoDoku entry belongs to. PageFotoDokuZielAuswahl shows
 * one start button for each target the current user may reach. Each button opens a sub page
 * (document file list, file-name list or customer list), or, for "später wählen", picks an empty
 * target at once. Each sub page builds an XmlElement_ZielInfo, closes itself and hands the target
 * to OnWahlOk, which passes it on to the parent view. OnPageSchliessen also tells the parent that
 * reassigning was cancelled.
 */
using PelbeRen.Dokument.Base;
using PelbeRen.FotoDoku.DocView;
using PelbeRen.FotoDoku.XmlElement;
using ObbeNex.Base;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Pages;
using WebServerBase.Zugriffsrechte;
using WebServerBase.XMLElement;
using ObbeNex.DocView;

namespace PelbeRen.FotoDoku.Pages;

public class PageFotoDokuZielAuswahl : PageWithStartButtons
   {
   CFotoDokuItemView_BearbeitenBase m_Parent;
   public PageFotoDokuZielAuswahl(CFotoDokuItemView_BearbeitenBase _Parent)
      {
      m_bHasShortcutPageSchliessen = true;
      m_ToolbarOben.m_bHasMenuOption = false;
      m_Parent = _Parent;
      }
   /// <summary>
   /// A button without access is left out entirely.
   /// </summary>
   void AddZielWahlButton(bool bZugangsrecht, string Text, T_StartAction Action)
      {
      if (bZugangsrecht)
         {
         AddStartButton(Text, Action);
         }
      }

   protected override void AddStartViews()
      {
      // Button order: "später wählen" (always), Kunde, the fixed types MFO, PRJ with its file-name
      // list, MFW with its file-name list and Knt, then every type from the array.
      AddStartTextNormal("Foto-Dokumentation für");
      AddZielWahlButton(true, "später wählen", OnSpaeterWaehlen);

      AddStartAbstand();
      AddZielWahlButton(CZugangsrecht.Current.ZugangsInformation_StammdatenKunden.m_MainZugang, "Kunde", OnKunde);
      AddStartAbstand();

      AddZielwahl(CDocumentTyp_MFO.This);
      AddZielwahl(CDocumentTyp_PRJ.This);
      AddFilenameDirektZielwahlButton("Projekt", new CDocument_FilenameList_PRJ());
      AddZielwahl(CDocumentTyp_MFW.This);
      AddFilenameDirektZielwahlButton("Wartung", new CDocument_FilenameList_MFW());
      AddStartAbstand();
      AddZielwahl(CDocumentTyp_Knt.This);
      AddStartAbstand();
      // Null entries in the array stand for separators and become spacing. The REP type, compared
      // without regard to case, also gets a Reparatur file-name list button.
      foreach (CDocumentTyp Typ in CDocumentTypArray.GetArrayMitTrenner())
         {
         if (Typ == null)
            {
            AddStartAbstand();
            }
         else
            {
            AddZielwahl(Typ);
            if (CCompare.CompareNoCase(Typ.Type, "REP") == 0)
               {
               AddFilenameDirektZielwahlButton("Reparatur", new CDocument_FilenameList_REP());
               }
            }
         }
      }

   /// <summary>
   /// Every selection path ends here: this page closes first, then the target goes to the parent
   /// view, so a page the parent opens then (the photo series of a new entry) is not the one closed.
   /// </summary>
   public async Task OnWahlOk(XmlElement_ZielInfo ZielInfo)
      {
      await CloseNow();
      m_Parent.SetZielInfo(ZielInfo);
      }

   async void OnSpaeterWaehlen()
      {
      // Passes a new, unfilled ZielInfo.
      await OnWahlOk(new XmlElement_ZielInfo());
      }
   void AddZielwahl(CDocumentTyp Typ)
      {
      Typ.CreateDoc();
      // The button appears only when a document of this type, created now, grants access.
      AddZielWahlButton(Typ.CreateDoc().HabeZugangsrecht(), Typ.SingularName, delegate
         {
         OnAuswahlAusDateiliste(Typ);
         });
      }
   void AddFilenameDirektZielwahlButton(string Title, CDocument_FilenameListBase Doc)
      {
      AddZielWahlButton(Doc.HabeZugangsrecht(), Title, delegate
         {
         StartNewPage(new PageFotoDokuZielAuswahlAusFilenameListe(this, Doc));
         });
      }
   void OnKunde()
      {
      // The customer list is opened through a start-button info whose document factory creates
      // PageFotoDokuZielAuswahlAusKundenDoc, so its view reports the chosen customer back to this
      // page.
      CMobilStartButtonInfo_PageFotoDokuZielAuswahlAusKunden Info = new CMobilStartButtonInfo_PageFotoDokuZielAuswahlAusKunden(this);
      Info.OpenDocument(this);
      }
   void OnAuswahlAusDateiliste(CDocumentTyp Typ)
      {
      StartNewPage(new PageFotoDokuZielAuswahlAusDateiliste(this, Typ));
      }

   public override async Task OnPageSchliessen()
      {
      // The parent learns of the cancel only after the base close has finished.
      await base.OnPageSchliessen();
      m_Parent.OnNeuZuordnenCancelled();
      }
   }

/// <summary>
/// File list of one document type used only for picking. Its download page is switched off, and
/// Open is the only list action.
/// </summary>
public class PageFotoDokuZielAuswahlAusDateiliste : PelbeRen.Dokument.DocView.PageDokumentDateiListe
   {
   PageFotoDokuZielAuswahl m_Parent;
   public PageFotoDokuZielAuswahlAusDateiliste(PageFotoDokuZielAuswahl _Parent, CDocumentTyp _Typ) :
      base(_Typ)
      {
      m_Parent = _Parent;
      m_CreateDownloadPage = null;
      m_ToolbarOben.m_bHasMenuOption = false;
      }

   protected override async void OpenDocumentFile(MFFSFile FileItem)
      {
      // For a file "Beispiel.dat" of type PRJ, the target gets the name "Beispiel" and the type
      // "DOK_PRJ". This page closes before the selection page does.
      XmlElement_ZielInfo Ziel = new XmlElement_ZielInfo();
      Ziel.m_XmlName.Value = CFileHelper.GetFilenameWithoutExtension(FileItem.FullName);
      Ziel.m_XmlTyp.Value = "DOK_" + m_DocumentTyp.Type;
      await CloseNow();
      await m_Parent.OnWahlOk(Ziel);
      }

   protected override void InitVerfuegbareListenActions()
      {
      m_VerfuegbareListenActions.Add(new CListViewListenModus_Open(this));
      }
   }
public class PageFotoDokuZielAuswahlAusFilenameListe : PageBaseWithListView<XmlElement_Dateiliste_Item>
   {
   PageFotoDokuZielAuswahl m_Parent;
   CDocumentTyp m_Typ;
   CDocument_FilenameListBase m_Doc;
   public PageFotoDokuZielAuswahlAusFilenameListe(PageFotoDokuZielAuswahl _Parent, CDocument_FilenameListBase _Doc)
      {
      m_bHasShortcutPageSchliessen = true;
      m_ToolbarOben.m_bHasMenuOption = true;
      m_Doc = _Doc;
      m_Parent = _Parent;
      m_Typ = m_Doc.GetDocumentTyp();
      }

   /// <summary>
   /// Blocks until the document is opened; if opening fails, the list is shown empty.
   /// </summary>
   protected override IListViewItemSource<XmlElement_Dateiliste_Item> BuildList_CanBlock()
      {
      List<XmlElement_Dateiliste_Item> List = new List<XmlElement_Dateiliste_Item>();
      Task<CSuccessResult> Result = m_Doc.OnOpenDocument();
      Result.Wait();
      if (CSuccessResult.Success(Result.Result))
         {
         List.AddRange(m_Doc.m_XmlDateiliste.GetList());
         }
      return new CListViewItemSource<XmlElement_Dateiliste_Item>(List);
      }

   protected override View CreateMainItemView()
      {
      // Each row shows the item's m_DisplayName.
      return CreateMainItemLabel(nameof(XmlElement_Dateiliste_Item.m_DisplayName));
      }
   public async override void OnItemAction(object Item)
      {
      XmlElement_Dateiliste_Item DateilisteItem = Item as XmlElement_Dateiliste_Item;
      XmlElement_ZielInfo Ziel = new XmlElement_ZielInfo();
      // Unlike the file list page, the name here is the item's m_XmlFName value as stored, and the
      // type comes from the document's type.
      Ziel.m_XmlName.Value = DateilisteItem.m_XmlFName.Value;
      Ziel.m_XmlTyp.Value = "DOK_" + m_Typ.Type;
      await CloseNow();
      await m_Parent.OnWahlOk(Ziel);
      }
   }
/// <summary>
/// Zielauswahl "Kunde"
/// </summary>
public class PageFotoDokuZielAuswahlAusKunden : PelbeRen.Kunden.DocView.CKundenView
   {
   PageFotoDokuZielAuswahl m_Parent;
   public PageFotoDokuZielAuswahlAusKunden(PelbeRen.Kunden.DocView.CKundenDoc _Doc, PageFotoDokuZielAuswahl _Parent) : base(_Doc)
      {
      m_Parent = _Parent;
      }
   public async override void Execute(PelbeRen.Kunden.XMLElement.XmlElementKunde Item)
      {
      XmlElement_ZielInfo Ziel = new XmlElement_ZielInfo();
      // A chosen customer becomes a target of type KND named by the customer's name.
      Ziel.m_XmlName.Value = Item.GetName();
      Ziel.m_XmlTyp.Value = "KND";
      await CloseNow();
      await m_Parent.OnWahlOk(Ziel);
      }

   }
public class PageFotoDokuZielAuswahlAusKundenDoc : PelbeRen.Kunden.DocView.CKundenDoc
   {
   PageFotoDokuZielAuswahl m_Parent;
   public PageFotoDokuZielAuswahlAusKundenDoc(PageFotoDokuZielAuswahl _Parent)
      {
      m_Parent = _Parent;
      }
   public override CView CreateView()
      {
      // Returns the customer view that reports a selection to the selection page.
      return new PageFotoDokuZielAuswahlAusKunden(this, m_Parent);
      }
   }

public class CMobilStartButtonInfo_PageFotoDokuZielAuswahlAusKunden : PelbeRen.Base.CMobilStartButtonInfo_StammdatenDoc
   {
   PageFotoDokuZielAuswahl m_Parent;
   public CMobilStartButtonInfo_PageFotoDokuZielAuswahlAusKunden(PageFotoDokuZielAuswahl _Parent) : base("Kunden", null)
      {
      // The document factory is set here to CreateKundenDoc, which is virtual so that subclasses
      // can supply another document.
      m_CreateDocument = new T_CreateDocument(CreateKundenDoc);
      m_Parent = _Parent;
      }
   protected virtual PelbeRen.Kunden.DocView.CKundenDoc CreateKundenDoc()
      {
      return new PageFotoDokuZielAuswahlAusKundenDoc(m_Parent);
      }
   }
