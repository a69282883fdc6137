/*
 * Builds the app's main start page and decides what it shows from the stored access data and
 * access rights. When both checks pass, it adds one start button per module, each hidden unless
 * the user holds that module's access right; when a check fails, it shows a warning and a single
 * repair button instead. The constructor stores start data that AddContent hands to BehandleStart
 * once and then clears, and it publishes the instance in the static Current. The update action
 * goes straight to the update page for a web-server connection, otherwise through a
 * mobile-converter connect page. LadeDaten_CanBlock reads a row of singletons during loading.
 */
using PelbeRen.Anrufmonitor.DocView;
using PelbeRen.Base;
using PelbeRen.DocView;
using PelbeRen.Dokument.Base;
using PelbeRen.Dokument.DocView;
using PelbeRen.Material.DocView;
using PelbeRen.Pages;
using PelbeRen.Posten.DocView;
using PelbeRen.SpecialFeatures;
using PelbeRen.Termine.Base;
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtStdZettel.Pages;
using FenveLio.SpecialFeatures;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Data;
using ObbeNex.Pages;
using Microsoft.Maui.Controls;
using PlattformSpecific;
using PlattformSpecific.Base;
using PlattformSpecific.NotificationImpl;
using PlattformSpecific.PermissionHelper;
using System.Reflection;
using WebServerBase.Assistenten;
using WebServerBase.Base;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugangsdaten;
using WebServerBase.Zugriffsrechte;

namespace DraneZo.Pages;

public class MainPagePelbeRen : PageWithStartButtons
{
  /// <summary>
  /// Image file names for the start buttons, each passed to GetPelbeRenImage when its button is
  /// added.
  /// </summary>
  const string m_ImageTermin = "planer.png";

  const string m_ImageFotoDoku = "fotodoku.png";

  const string m_ImageDokumente = "dokumente.png";
  const string m_ImageKontakte = "kontakte.png";
  const string m_ImageProjekte = "projekte.png";
  const string m_ImageWartungen = "wartungen.png";
  const string m_ImageObjekte = "objekte.png";

  const string m_ImageKunden = "kunden.png";
  const string m_ImagePosten = "posten.png";
  const string m_ImageMaterial = "material.png";
  const string m_ImageProspekte = "prospekte.png";
  const string m_ImageInterneMails = "imail.png";

  const string m_ImageAnrufeBuero = "buero.png";
  const string m_ImageAnrufeHandy = "handy.png";

  const string m_ImageBstPlaner = "baustellenplaner.png";

  const string m_ImageAbwesenheiten = "abwesenheitenplaner.png";
  const string m_ImageZeiterfassung = "zeiterfassung.png";
  const string m_ImageStdZettel = "stundenzettel.png";
  const string m_ImageStdZettelGes = "stundenzettel_gesamt.png";
  const string m_ImageZeitliste = "zeitliste.png";

  const string m_ImageNotSync = "warnung.png";
  const string m_ImageSync = "aktualisieren.png";

  public delegate CStammdatenDocumentBase T_CreateDocument();

  /// <summary>
  /// Start data from the constructor; it is set to null after its first use in AddContent, so
  /// BehandleStart runs at most once per page.
  /// </summary>
  CStartApplicationWithData? m_StartData;

  /// <summary>
  /// Static, so it is shared: each new main page overwrites it with itself.
  /// </summary>
  public static MainPagePelbeRen? Current;

  public MainPagePelbeRen(CStartApplicationWithData _StartData)
  {
    Current = this;
    m_StartData = _StartData;
    m_ToolbarOben.m_bHasMenuOption = true;
    // The guard keeps a second main page from registering the tab callback again.
    if (!PageProgrammInformation.HasRegisteredAddTabsFct())
    {
      PageProgrammInformation.RegisterAddTabsFct(AddPageProgrammInformationTabs);
    }
  }

  public override string GetResName(string IconID)
  {
    // For example, "planer.png" becomes "PelbeRen.Images.planer.png".
    return "PelbeRen.Images." + IconID;
  }

  public override Assembly GetResAssembly()
  {
    // Uses the runtime type, so it returns the assembly that declares the actual page class.
    return GetType().GetTypeInfo().Assembly;
  }

  void AddPageProgrammInformationTabs(PageProgrammInformation Parent, List<CTabHeaderCtrlItem> Tabs)
  {
    // The main tab goes first, then the data-state tab, then the rights tab, and the tabs appear
    // in that order.
    Parent.AddTabMain(Tabs);
    Tabs.Add(new PageProgrammInformationTab_ShowDatenstand(Parent));
    Tabs.Add(new PageProgrammInformationTab_ShowRechte(Parent));
  }

  public static ImageSource? GetPelbeRenImage(string? strImg)
  {
    // A null name gives no image instead of a lookup.
    if (strImg == null)
    {
      return null;
    }

    return GetPelbeRenImageSourceFromName.Current.GetImageSource(strImg);
  }

  private void AddPrgButton(IMobilStartButtonInfo Info, string IconID)
  {
    // Without the access right the button is left out altogether, so the button list differs from
    // user to user.
    if (!Info.HabeZugangsrecht())
    {
      return;
    }

    m_StartbuttonsHelper.AddFlatStartButton(
      Info.GetTitle(),
      delegate
      {
        Info.OpenDocument(this);
      },
      GetPelbeRenImage(IconID)!);
  }

  private void AddPrgButton_Dokumente()
  {
    // The gate is the document access flag that excludes contacts; contacts get their own button
    // from CDocumentTyp_Knt further down.
    if (!CZugangsrecht.Current.ZugangsInformation_Dokument.m_HabeZugangAusserKontakte)
    {
      return;
    }

    m_StartbuttonsHelper.AddFlatStartButton(
      "Dokumente",
      delegate
      {
        StartNewPage(new CViewDokumentenTypWahl());
      },
      GetPelbeRenImage(m_ImageDokumente)!);
  }

  protected override void AddContent(bool bIsHoriz, CStackLayout Parent)
  {
    // The base content is built first, and the pending start data is handled afterwards.
    base.AddContent(bIsHoriz, Parent);
    if (m_StartData != null)
    {
      m_StartData.BehandleStart(this);
      // Clearing the field stops a later rebuild of the content from running BehandleStart again.
      m_StartData = null;
    }
  }

  public override int GetSeparatorHeight()
  {
    return 10;
  }

  public override int GetButtonListSpacing()
  {
    return 4;
  }

  public override void InitMargin(View vw)
  {
    // Zero margin on all four sides.
    vw.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
  }

  protected override void AddStartViews()
  {
    // Background jobs are updated before any start view is added, even when the checks below
    // return early.
    CSpecialFeaturesBase.UpdateBackgroundJobs();

    CSuccessResult result;

    // Access data is checked first; if it is not initialised, the page shows only a warning and a
    // configure button, and no program buttons appear.
    result = CZugangsdaten.IstInitialisiert();
    if (!CSuccessResult.Success(result))
    {
      AddStartTextBold("Achtung");
      AddStartTextNormal(CSuccessResult.GetFehlermeldung(result));
      AddStartTextNormal("Konfiguration über das Menü / Zugangsdaten");
      AddStartAbstand();
      m_StartbuttonsHelper.AddFlatStartButton_JetztKonfigurieren(OnZugangsdaten);
      return;
    }

    // Access rights are checked second; if they fail, the page shows an update button and the
    // current data server, and again no program buttons.
    result = CZugangsrecht.IstInitialisiert();
    if (!CSuccessResult.Success(result))
    {
      AddStartTextBold("Achtung");
      AddStartTextNormal(CSuccessResult.GetFehlermeldung(result));
      AddStartTextNormal("Aktualisierung über das Menü / Jetzt Aktualisieren");
      AddStartAbstand();
      m_StartbuttonsHelper.AddFlatStartButton_JetztAktualisieren(OnAktualisieren);
      AddStartAbstand();
      AddStartTextNormal("Aktueller Datenserver: " + CVerbindungsTypItem.GetAsText(CZugangsdaten.Current.m_VerbindungsTyp));
      AddStartTextNormal("Änderung über das Menü / Zugangsdaten");
      return;
    }

    CMainPageVersionskonfliktHelper.AddButtonMainPage(this, m_StartbuttonsHelper, new CAssistentMainPage_Zugangsdaten());
    // Builds the text for the not-yet-synchronised count, for example 1 gives "1 Element noch
    // nicht synch." and 3 gives "3 Elemente noch nicht synch."; a count of 0 adds no button.
    int iNotSyncCount = CInfoUeberNochNichtSynchronisiert.Current.GetGesamtCount();
    if (iNotSyncCount > 0)
    {
      string strElemente = (iNotSyncCount == 1) ? "Element" : "Elemente";
      string strText = string.Format("{0} {1} noch nicht synch.", iNotSyncCount, strElemente);
      m_StartbuttonsHelper.AddFlatStartButton(
        strText,
        delegate
        {
          StartNewPage(new PageInfoUeberNochNichtSynchronisiert());
        },
        GetPelbeRenImage(m_ImageNotSync)!);
    }

    // The sync button is a start button only for a mobile-converter connection; a web-server
    // connection gets "Jetzt Aktualisieren" in the menu instead.
    if (CZugangsdaten.IstVerbindungsTypMobilKonverter)
    {
      m_StartbuttonsHelper.AddFlatStartButton("Synchronisieren", OnAktualisieren, GetPelbeRenImage(m_ImageSync)!);
    }

    // Buttons appear in the order of these calls, and each one is subject to its own access check.
    AddPrgButton(CMobilStartButtonInfo_Termine.Current, m_ImageTermin);
    AddPrgButton(CMobilStartButtonInfo_FotoDoku.Current, m_ImageFotoDoku);
    AddPrgButton(new CMobilStartButtonInfo_SimpleOnlyDataDocument<PelbeRen.ZeitmgmtStdZettel.DocView.CStdZettelDoc_CreateNew>(), m_ImageZeiterfassung);

    AddPrgButton_Dokumente();
    CDocumentTyp_Knt.This.AddFlatStartPageButton(this, m_ImageKontakte);
    CDocumentTyp_PRJ.This.AddFlatStartPageButton(this, m_ImageProjekte);
    CDocumentTyp_MFW.This.AddFlatStartPageButton(this, m_ImageWartungen);
    CDocumentTyp_MFO.This.AddFlatStartPageButton(this, m_ImageObjekte);
    AddPrgButton(new CMobilStartButtonInfo_Kunden(), m_ImageKunden);
    AddPrgButton(
      new CMobilStartButtonInfo_StammdatenDoc("Posten", delegate
      {
        return new CPostenDoc();
      }), m_ImagePosten);
    AddPrgButton(
      new CMobilStartButtonInfo_StammdatenDoc("Material", delegate
      {
        return new CMaterialDoc();
      }), m_ImageMaterial);
    AddPrgButton(new CMobilStartButtonInfo_Prospekte(), m_ImageProspekte);
    AddPrgButton(CMobilStartButtonInfo_InterneMail.Current, m_ImageInterneMails);

    AddPrgButton(new CMobilStartButtonInfo_SimpleOnlyDataDocument<CAnruflisteDoc>(), m_ImageAnrufeBuero);
    // The handset call button needs both the special feature and main access to customer master
    // data.
    if (CSpecialFeatures.HasAnrufmonitorHandy() && CZugangsrecht.Current.ZugangsInformation_StammdatenKunden.m_MainZugang)
    {
      m_StartbuttonsHelper.AddFlatStartButton(
        "Anrufe Handy",
        delegate
        {
          CSpecialFeatures.ShowAnrufmonitorHandy(this);
        },
        GetPelbeRenImage(m_ImageAnrufeHandy)!);
    }

    AddPrgButton(CMobilStartButtonInfo_BstPlaner.Current, m_ImageBstPlaner);

    AddPrgButton(CMobilStartButtonInfo_Abwesenheiten.Current, m_ImageAbwesenheiten);

    AddPrgButton(CMobilStartButtonInfo_StdZettel.Current, m_ImageStdZettel);
    AddPrgButton(new CMobilStartButtonInfo_SimpleOnlyDataDocument<PelbeRen.ZeitmgmtStdZettelGes.DocView.CStdZettelGesDoc>(), m_ImageStdZettelGes);
    AddPrgButton(new CMobilStartButtonInfo_SimpleOnlyDataDocument<PelbeRen.ZeitmgmtZeitliste.DocView.CZeitlisteDoc>(), m_ImageZeitliste);
  }

  protected override void AddMenueEintraege()
  {
    base.AddMenueEintraege();
    // The update menu entries are offered only for a web-server connection.
    if (CZugangsdaten.IstVerbindungsTypWebServer)
    {
      AddMenuButton("Jetzt Aktualisieren", OnAktualisieren, true);
      AddMenuButton("Einstellungen Aktualisierung", OnConfigAktualisierung, false);
    }

    AddMenuButton("Zugangsdaten", OnZugangsdaten, false);
    AddMenuButton("Konfiguration", OnKonfiguration, false);
    AddMenuButton("Wetter", OnWetter, false);
  }

  private void OnZugangsdaten()
  {
    StartNewPage(new CAssistentMainPage_Zugangsdaten());
  }

  private void OnKonfiguration()
  {
    StartNewPage(new PelbeRen.Konfiguration.PageKonfiguration());
  }

  private async void OnWetter()
  {
    // Requests the location-when-in-use permission; a non-empty result is an error text, which is
    // shown as a long toast, and the weather page is not opened.
    string strFehler = await CPermissionHelper.RequestPermissions(new Microsoft.Maui.ApplicationModel.Permissions.BasePlatformPermission[]{new Microsoft.Maui.ApplicationModel.Permissions.LocationWhenInUse()});
    if (!string.IsNullOrEmpty(strFehler))
    {
      CNotificator.DoShowToast(strFehler, ToastNotificatorDuration.LONG);
      return;
    }

    StartNewPage(new PageWetterPelbeRen());
  }

  private void OnConfigAktualisierung()
  {
    StartNewPage(new PageDatenaktualisierungConfig());
  }

  /// <summary>
  /// The update step depends on the connection type: the web server gets the PelbeRen step, every
  /// other type the MobilMini step.
  /// </summary>
  public CAssistentSchritt_Datenaktualisierung CreateDatenaktualisierung(CAssistentMainPage_Aktualisierung Parent)
  {
    if (CZugangsdaten.IstVerbindungsTypWebServer)
    {
      return new PelbeRen.Assistenten.CAssistentSchritt_Datenaktualisierung_PelbeRen(Parent);
    }

    return new PelbeRen.MobilMini.Datenaktualisierung.CAssistentSchritt_Datenaktualisierung_MobilMini(Parent);
  }

  private void OnAktualisieren()
  {
    // false requests a normal update without resetting everything.
    OnAktualisieren_H(false);
  }

  private void OnAktualisieren_H(bool bResetAll)
  {
    // CreateDatenaktualisierung is passed as a factory, so the update page gets a web-server or
    // MobilMini step from the connection type at the moment it asks.
    CAssistentMainPage_Aktualisierung page = new PelbeRen.Datenaktualisierung.CAssistentMainPage_Aktualisierung_MFBase(CreateDatenaktualisierung, bResetAll);

    if (CZugangsdaten.IstVerbindungsTypWebServer)
    {
      StartNewPage(page);
      return;
    }

    // For a connection other than the web server, the update page is handed to the
    // mobile-converter connect page instead of being opened directly.
    StartNewPage(new FenveLio.MobilMini.Datenaktualisierung.CConnectMobilKonverter(page));
  }

  protected override void LadeDaten_CanBlock()
  {
    // Grund dieser Reihenfolge bzw. dieser Initialisierungen:
    // Es sollen folgende Einstellungen beim Laden nicht mehrmals initialisiert werden:
    CInfoUeberDatenstand _1 = CInfoUeberDatenstand.Current;
    // Reading each Current here, inside the method that is allowed to block, moves whatever work
    // those getters do onto the loading path.
    CDatenaktualisierungNetworkConfig _2 = CDatenaktualisierungNetworkConfig.Current;
    ObbeNex.CTraceFileProperties _3 = ObbeNex.CTraceFileProperties.Current;
    CInfoUeberNochNichtSynchronisiert _4 = CInfoUeberNochNichtSynchronisiert.Current;
    StammdatenIchFilter _5 = StammdatenIchFilter.Current;
    CStandardMitAngAuswahl _6 = CStandardMitAngAuswahl.Current;

    // verhindert ein späteres Warten auf synchronen Zugriff auf die DB
    CZugangsdaten _7 = CZugangsdaten.Current;
    CZugangsrecht _8 = CZugangsrecht.Current;
    CServerSchnittstelleDaten _9 = CServerSchnittstelleDaten.Current;
    PelbeRen.Konfiguration.CKonfiguration _10 = PelbeRen.Konfiguration.CKonfiguration.Current;

    // The time-document cache is refreshed only after the singletons above have been read.
    CStammdatenZeitDoc.UpdateCache();
  }

  public override string GetDatenstandTime()
  {
    DateTime? time = CInfoUeberDatenstand.GetLastSuccessfulConnectionTime();
    // No successful connection yet gives null, despite the non-nullable return type.
    if (time == null)
    {
      return null!;
    }

    CAppPropertyDateTimeValue value = new CAppPropertyDateTimeValue();
    // T_Datum takes day, month and year in that order.
    value.m_Datum = new T_Datum(time.Value.Day, time.Value.Month, time.Value.Year);
    // Seconds are fixed at 0, so the text has minute precision, for example 14:37:52 becomes
    // 14:37.
    value.m_Zeit = new T_Zeit(time.Value.Hour, time.Value.Minute, 0);

    return value.GetContentString();
  }

  public override string GetPageSubTitle()
  {
    return "Hauptmenü";
  }

  public override bool ZeigeEnergieSparenIcon()
  {
    return true;
  }

  public override string ZeigeNotificationAusgeschaltetIcon()
  {
    return "Keine Benachrichtigungen für Termine, eingehende iMails, Hintergrundaktualisierung, ... möglich.";
  }
}
