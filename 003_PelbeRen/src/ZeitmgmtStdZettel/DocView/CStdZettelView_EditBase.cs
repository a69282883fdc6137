/*
 * Base for the Stundenzettel entry dialogs. Tabs are created lazily through overridable factories.
 * Loading runs the base data load and a helper refresh in parallel, then fills every tab from the
 * item the subclass supplies. On save, OnUpdateData builds a new item from the tab values. It
 * rejects the item if no staff is assigned, or if it overlaps an entry on the same date that
 * shares staff. Otherwise it passes the item, together with m_OldContent, to the document.
 */
using PelbeRen.Nutzer.XMLElement;
using PelbeRen.ZeitmgmtBase.Base;
using PelbeRen.ZeitmgmtStdZettel.Pages;
using PelbeRen.ZeitmgmtStdZettel.XMLElement;
using ObbeNex.Base;
using ObbeNex.Data;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.ZeitmgmtStdZettel.DocView;

public abstract class CStdZettelView_EditBase : CTabbedDialogBaseView_AssistentMode
{
  /// <summary>
  /// The entry being replaced; stays null in new-entry dialogs and is passed to the document on
  /// save.
  /// </summary>
  protected XmlElementStdZettelItem m_OldContent;
  /// <summary>
  /// Backing fields for the lazily created tab properties below.
  /// </summary>
  private CTabHeaderCtrlItem_Zeiten _TabZeiten;
  private CTabHeaderCtrlItem_Stundenart _TabStundenart;
  private CTabHeaderCtrlItem_Baustelle _TabBaustelle;
  private CTabHeaderCtrlItem_Leistung _TabLeistung;
  private CTabHeaderCtrlItem_Mitarbeiter _TabMitarbeiter;
  private CTabHeaderCtrlItem_GPS _TabGPS;
  public CStdZettelDoc m_StdZettelDoc;
  /// <summary>
  /// Both flags are read from the access rights once, at construction, and decide which optional
  /// tabs appear and how staff is assigned.
  /// </summary>
  public bool HabeEingabeFuerBeliebigeMitarbeiter;
  public bool GPSLocalisierungErmoeglichen;

  protected abstract XmlElementStdZettelItem CreateInitalItem();

  /// <summary>
  /// Only this tab also has BuildInput called, once, on its first creation.
  /// </summary>
  internal CTabHeaderCtrlItem_Zeiten m_TabZeiten
  {
    get
    {
      if (this._TabZeiten == null)
      {
        this._TabZeiten = this.CreateTabZeiten();
        this._TabZeiten.BuildInput();
      }
      return this._TabZeiten;
    }
  }

  private CTabHeaderCtrlItem_Stundenart m_TabStundenart
  {
    get
    {
      if (this._TabStundenart == null)
        this._TabStundenart = this.CreateTabStundenart();
      return this._TabStundenart;
    }
  }

  private CTabHeaderCtrlItem_Baustelle m_TabBaustelle
  {
    get
    {
      if (this._TabBaustelle == null)
        this._TabBaustelle = this.CreateTabBaustelle();
      return this._TabBaustelle;
    }
  }

  private CTabHeaderCtrlItem_Leistung m_TabLeistung
  {
    get
    {
      if (this._TabLeistung == null)
        this._TabLeistung = this.CreateTabLeistung();
      return this._TabLeistung;
    }
  }

  private CTabHeaderCtrlItem_Mitarbeiter m_TabMitarbeiter
  {
    get
    {
      if (this._TabMitarbeiter == null)
        this._TabMitarbeiter = this.CreateTabMitarbeiter();
      return this._TabMitarbeiter;
    }
  }

  private CTabHeaderCtrlItem_GPS m_TabGPS
  {
    get
    {
      if (this._TabGPS == null)
        this._TabGPS = this.CreateTabGPS();
      return this._TabGPS;
    }
  }

  public CStdZettelView_EditBase(CStdZettelDoc _Doc)
  {
    this.m_strDocumentLockObject = "Stundenzettel";
    this.m_StdZettelDoc = _Doc;
    this.HabeEingabeFuerBeliebigeMitarbeiter = CZugangsrecht.Current.ZugangsInformation_StdZettel.m_HabeEingabeFuerBeliebigeMitarbeiter;
    this.GPSLocalisierungErmoeglichen = CZugangsrecht.Current.ZugangsInformation_StdZettel.m_GPSLocalisierungErmoeglichen;
  }

  protected virtual CTabHeaderCtrlItem_Zeiten CreateTabZeiten()
  {
    return new CTabHeaderCtrlItem_Zeiten(this);
  }

  protected virtual CTabHeaderCtrlItem_Stundenart CreateTabStundenart()
  {
    return new CTabHeaderCtrlItem_Stundenart(this);
  }

  /// <summary>
  /// Creating the Baustelle tab also forces creation of the Stundenart tab, which is passed in.
  /// </summary>
  protected virtual CTabHeaderCtrlItem_Baustelle CreateTabBaustelle()
  {
    return new CTabHeaderCtrlItem_Baustelle(this, this.m_TabStundenart);
  }

  protected virtual CTabHeaderCtrlItem_Leistung CreateTabLeistung()
  {
    return new CTabHeaderCtrlItem_Leistung(this);
  }

  protected virtual CTabHeaderCtrlItem_Mitarbeiter CreateTabMitarbeiter()
  {
    return new CTabHeaderCtrlItem_Mitarbeiter(this);
  }

  protected virtual CTabHeaderCtrlItem_GPS CreateTabGPS()
  {
    return new CTabHeaderCtrlItem_GPS(this);
  }

  protected virtual void AddTabStundenart(IList<ITabbedDialogBaseTab> Array)
  {
    Array.Add((ITabbedDialogBaseTab) this.m_TabStundenart);
  }

  protected virtual void AddTabBaustelle(IList<ITabbedDialogBaseTab> Array)
  {
    Array.Add((ITabbedDialogBaseTab) this.m_TabBaustelle);
  }

  protected virtual void AddTabLeistung(IList<ITabbedDialogBaseTab> Array)
  {
    Array.Add((ITabbedDialogBaseTab) this.m_TabLeistung);
  }

  /// <summary>
  /// Tab order: Zeiten, Stundenart, Baustelle, Leistung, then Mitarbeiter and GPS only when the
  /// access flags allow them.
  /// </summary>
  protected override void GetTabs(IList<ITabbedDialogBaseTab> Array)
  {
    Array.Add((ITabbedDialogBaseTab) this.m_TabZeiten);
    this.AddTabStundenart(Array);
    this.AddTabBaustelle(Array);
    this.AddTabLeistung(Array);
    if (this.HabeEingabeFuerBeliebigeMitarbeiter)
      Array.Add((ITabbedDialogBaseTab) this.m_TabMitarbeiter);
    if (this.GPSLocalisierungErmoeglichen)
      Array.Add((ITabbedDialogBaseTab) this.m_TabGPS);
  }

  /// <summary>
  /// Waits for the helper update first because CreateInitalItem reads from it. A null item leaves
  /// all tabs uninitialised. Otherwise all six tabs, including Mitarbeiter and GPS when hidden, are
  /// created and filled.
  /// </summary>
  private void LadeSeriennummernHelper_CanBlock()
  {
    CSeriennummernHelper.Current.Update().Wait();
    XmlElementStdZettelItem data = this.CreateInitalItem();
    if (data == null)
      return;
    this.m_TabZeiten.InitFrom(data);
    this.m_TabStundenart.InitFrom(data);
    this.m_TabBaustelle.InitFrom(data);
    this.m_TabLeistung.InitFrom(data);
    this.m_TabMitarbeiter.InitFrom(data);
    this.m_TabGPS.InitFrom(data);
  }

  /// <summary>
  /// Both loads run on the thread pool, and Wait blocks until both finish; a failure in either
  /// surfaces as an AggregateException.
  /// </summary>
  protected override void LadeDaten_CanBlock()
  {
    Task.WhenAll((IEnumerable<Task>) new List<Task>()
    {
       Task.Run((Action) (() => base.LadeDaten_CanBlock())),
       Task.Run((Action) (() => this.LadeSeriennummernHelper_CanBlock()))
    }).Wait();
  }

  protected string m_DefaultNutzer
  {
    get => CZugangsrecht.Current.ZugangsInformation_BearbeiterInfos.m_Nutzer;
  }

  /// <summary>
  /// Shared, static selection taken from CStandardMitAngAuswahl.
  /// </summary>
  public static IList<string> m_DefaultNutzerAuswahl
  {
    get
    {
      return (IList<string>) CStandardMitAngAuswahl.Current.m_PropListe.m_Value;
    }
  }

  /// <summary>
  /// Adds the user's ID to exactly one of the two lists, chosen by the employee flag; a null user
  /// adds nothing.
  /// </summary>
  protected static void InitFromNutzer(
    XMLElementNutzer Item,
    List<int> MitarbeiterIDArray,
    List<int> AngestelltenIDArray)
  {
    if (Item == null)
      return;
    if (Item.m_XmlIstAngestellter.Value)
      AngestelltenIDArray.Add(Item.m_XmlID.Value);
    else
      MitarbeiterIDArray.Add(Item.m_XmlID.Value);
  }

  public void InitFromNutzer(
    string NutzerName,
    List<int> MitarbeiterIDArray,
    List<int> AngestelltenIDArray)
  {
    // A name the helper cannot resolve adds no ID, which can leave both lists empty.
    CStdZettelView_EditBase.InitFromNutzer(CSeriennummernHelper.Current.GetNutzerItemZuName(NutzerName), MitarbeiterIDArray, AngestelltenIDArray);
  }

  protected virtual void InitMitAngIDArrayVonFesterVorgabe(XmlElementStdZettelItem NewItem)
  {
    this.InitFromNutzer(this.m_DefaultNutzer, NewItem.m_XmlMitarbeiterIDArray.GetList(), NewItem.m_XmlAngestelltenIDArray.GetList());
  }

  /// <summary>
  /// Returning false lets CreateInitalItem fall back to its own staff defaults.
  /// </summary>
  protected virtual bool InitMitAngIDArrayFuerBeliebigeMitarbeiter(XmlElementStdZettelItem NewItem)
  {
    return false;
  }

  public virtual bool ShowMitAngInAuswahl(string Name) => true;

  protected virtual XmlElementStdZettelItem CreateNewStdZettelItem()
  {
    return new XmlElementStdZettelItem();
  }

  /// <summary>
  /// Returns an error result instead of saving when no staff is assigned or an overlap is found.
  /// Only when both checks pass does the document receive m_OldContent and the new item.
  /// </summary>
  protected override async Task<CSuccessResult> OnUpdateData()
  {
    XmlElementStdZettelItem NewItem = this.CreateNewStdZettelItem();
    NewItem.m_XmlIstItemVomServer.Value = false;
    NewItem.m_XmlStundenart.Value = this.m_TabStundenart.GetSelectedStundenart();
    NewItem.m_XmlIstNeuZWG.Value = this.m_TabStundenart.IstZWG();
    // When the Stundenart needs no building site, the name is stored as empty text rather than
    // kept from the tab.
    if (this.m_TabStundenart.BraucheBaustelle())
      NewItem.m_XmlBaustellenName.Value = this.m_TabBaustelle.GetSelText();
    else
      NewItem.m_XmlBaustellenName.Value = "";
    NewItem.m_XmlTaetigkeit.Value = this.m_TabLeistung.GetMultiSelText();
    if (this.HabeEingabeFuerBeliebigeMitarbeiter)
      this.m_TabMitarbeiter.InitFromSel(NewItem.m_XmlMitarbeiterIDArray.GetList(), NewItem.m_XmlAngestelltenIDArray.GetList());
    else
      this.InitMitAngIDArrayVonFesterVorgabe(NewItem);
    // For example, a default user name the helper does not know leaves both lists empty, and this
    // check rejects the entry.
    if (NewItem.m_XmlMitarbeiterIDArray.GetList().Count + NewItem.m_XmlAngestelltenIDArray.GetList().Count == 0)
      return CSuccessResult.Fehler("Kein Personal zugeordnet.\nAuch Einstellung am MF WebServer prüfen!");
    // Coordinates are set only when the GPS tab has collected data.
    if (this.m_TabGPS.m_bHasData)
    {
      NewItem.m_XmlLatitude.Value = this.m_TabGPS.m_Latitude;
      NewItem.m_XmlLongitude.Value = this.m_TabGPS.m_Longitude;
    }
    NewItem.m_XmlTimestamp.Value = CZeitstempelHelper.GetFromDateTime(this.m_TabZeiten.m_StartDatum, this.m_TabZeiten.m_StartZeit);
    NewItem.SetNettoZeitCSpanne(this.m_TabZeiten.m_Produktiv, this.m_TabZeiten.m_Pause);
    NewItem.m_XmlRegie.Value = this.m_TabZeiten.m_DavonRegie;
    NewItem.m_XmlFreierWert1.Value = this.m_TabZeiten.m_FreierWert1;
    NewItem.m_XmlFreierWert2.Value = this.m_TabZeiten.m_FreierWert2;
    NewItem.m_XmlUeberstunden12.Value = this.m_TabZeiten.m_Ueberstunden12;
    NewItem.m_XmlUeberstunden25.Value = this.m_TabZeiten.m_Ueberstunden25;
    NewItem.m_XmlAusloesungIndex.Value = this.m_TabZeiten.m_AusloeseIndex;
    string ItemText;
    if (this.UeberschneidetMit(NewItem, out ItemText))
      return CSuccessResult.Fehler(string.Format("Überschneidung mit anderem Eintrag ({0}) gefunden!", (object) ItemText));
    return await this.m_StdZettelDoc.OnNewItemMain(this.m_OldContent, NewItem);
  }

  protected virtual bool IgnoreUeberschneidetMit(XmlElementStdZettelItem Item) => false;

  /// <summary>
  /// Checks against every item in the document's current list.
  /// </summary>
  protected virtual bool UeberschneidetMit(XmlElementStdZettelItem NewItem, out string ItemText)
  {
    return this.UeberschneidetMit(NewItem, this.m_StdZettelDoc.m_Data.GetList(), out ItemText);
  }

  protected bool UeberschneidetMit(
    XmlElementStdZettelItem NewItem,
    List<XmlElementStdZettelItem> Data,
    out string ItemText)
  {
    ItemText = "";
    // Stops at the first overlap, with ItemText describing that item. ItemText is only meaningful
    // on true; on false it may hold the text of the last item compared.
    foreach (XmlElementStdZettelItem otherItem in Data)
    {
      if (!this.IgnoreUeberschneidetMit(otherItem) && CStdZettelView_EditBase.UeberschneidetMit(NewItem, otherItem, out ItemText))
        return true;
    }
    return false;
  }

  private static bool UeberschneidetMit(
    XmlElementStdZettelItem NewItem,
    XmlElementStdZettelItem OtherItem,
    out string FehlerItemText)
  {
    // The description is built before any test, for every item compared.
    FehlerItemText = string.Format("{0} {1}-{2}", (object) OtherItem.GetDatum().ToString(), (object) OtherItem.GetStartZeit().ToString(), (object) OtherItem.GetEndeZeit().ToString());
    // No overlap on another date, or when the new entry has people and none of them appears in
    // the other entry's same list; a new entry with both lists empty does not rule anything
    // out.
    if (NewItem.GetDatum().Compare(OtherItem.GetDatum()) != 0 || NewItem.m_XmlMitarbeiterIDArray.GetList().Count + NewItem.m_XmlAngestelltenIDArray.GetList().Count > 0 && !CStdZettelView_EditBase.HasReference(NewItem.m_XmlMitarbeiterIDArray, OtherItem.m_XmlMitarbeiterIDArray) && !CStdZettelView_EditBase.HasReference(NewItem.m_XmlAngestelltenIDArray, OtherItem.m_XmlAngestelltenIDArray))
      return false;
    // Tested both ways because the helper only checks Item1's times against Item2's interval.
    return CStdZettelView_EditBase.UeberschneidetMit_H(NewItem, OtherItem) || CStdZettelView_EditBase.UeberschneidetMit_H(OtherItem, NewItem);
  }

  /// <summary>
  /// True as soon as any ID appears in both lists; compares every pair.
  /// </summary>
  private static bool HasReference(
    XmlElementValueList_Integer NewIDArray,
    XmlElementValueList_Integer OtherIDArray)
  {
    foreach (int num1 in NewIDArray.GetList())
    {
      foreach (int num2 in OtherIDArray.GetList())
      {
        if (num1 == num2)
          return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Strict interior: a time equal to the start or the end is not contained, so 8:00-10:00 and
  /// 10:00-12:00 do not overlap.
  /// </summary>
  private static bool Enthaelt(T_Zeit Zeit, XmlElementStdZettelItem Item)
  {
    if (Zeit.Compare(Item.GetStartZeit()) <= 0)
      return false;
    return Zeit.Compare(Item.GetEndeZeit()) < 0;
  }

  /// <summary>
  /// Example: Item1 8:00-12:00, Item2 9:00-10:00. Neither of Item1's ends lies inside Item2, but
  /// 8:00 &lt; 9:00 &lt; 12:00 makes the first straddle test true. Identical intervals, such as
  /// 8:00-10:00 twice, fail all the strict tests and are caught only by the final equality clause.
  /// </summary>
  private static bool UeberschneidetMit_H(
    XmlElementStdZettelItem Item1,
    XmlElementStdZettelItem Item2)
  {
    if (CStdZettelView_EditBase.Enthaelt(Item1.GetStartZeit(), Item2))
      return true;
    if (CStdZettelView_EditBase.Enthaelt(Item1.GetEndeZeit(), Item2))
      return true;
    T_Zeit startZeit = Item1.GetStartZeit();
    T_Zeit tZeit1 = Item2.GetStartZeit();
    T_Zeit endeZeit = Item1.GetEndeZeit();
    T_Zeit tZeit2 = Item2.GetEndeZeit();
    return startZeit.Compare(tZeit1) < 0 && endeZeit.Compare(tZeit1) > 0 || startZeit.Compare(tZeit2) < 0 && endeZeit.Compare(tZeit2) > 0 || startZeit.Compare(tZeit1) == 0 && endeZeit.Compare(tZeit2) == 0;
  }

  public virtual bool HabeMitAngAuswahlAlsStandardFestlegen() => true;
}
