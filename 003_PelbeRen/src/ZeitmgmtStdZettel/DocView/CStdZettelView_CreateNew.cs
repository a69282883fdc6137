/*
 * Builds the starting item for the new-entry dialog. The start time is the end of today's last
 * entry if there is one. Otherwise it is the work start of today's Regelarbeitszeit, and failing
 * that 7:30. In every case the start is capped at the current time, rounded to whole minutes. The
 * duration runs from start to now, minus the regular pause when it exceeds six hours. The building
 * site and staff are carried over from today's last entry where possible.
 */
using PelbeRen.ZeitmgmtBase.Base;
using PelbeRen.ZeitmgmtBase.XMLElement;
using PelbeRen.ZeitmgmtStdZettel.Pages;
using PelbeRen.ZeitmgmtStdZettel.XMLElement;
using PelbeRen.ZeitmgmtZeitliste.XMLElement;
using ObbeNex.Base;
using ObbeNex.Pages;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.ZeitmgmtStdZettel.DocView;

public class CStdZettelView_CreateNew : CStdZettelView_EditBase
{
    /// <summary>
    /// Typed reference to the same document the base receives as CStdZettelDoc.
    /// </summary>
    private CStdZettelDoc_CreateNew m_StdZettelDoc_CreateNew;

    public CStdZettelView_CreateNew(CStdZettelDoc_CreateNew _Doc)
      : base((CStdZettelDoc) _Doc)
    {
      this.m_StdZettelDoc_CreateNew = _Doc;
    }

    /// <summary>
    /// Fills Start only while it is still null and a previous item exists; overriding this changes
    /// how the start is chosen before the fallbacks below run.
    /// </summary>
    public virtual void InitStartzeit(ref T_Zeit Start, XmlElementStdZettelItem BestItem)
    {
      if (Start == null && BestItem != null)
        Start = BestItem.GetEndeZeit();
    }

    protected override XmlElementStdZettelItem CreateInitalItem()
    {
      XmlElementStdZettelItem newItem = this.CreateNewStdZettelItem();
      XmlElementStdZettelItem itemLetzteEndeZeitVonHeute = this.m_StdZettelDoc.GetItemLetzteEndeZeitVonHeute();
      XmlElementRegelarbeitszeit regelarbeitszeit = (XmlElementRegelarbeitszeit) null;
      // Stays null until one of the sources below supplies a start.
      T_Zeit Start = (T_Zeit) null;
      newItem.m_XmlStundenart.Value = 0;
      this.InitStartzeit(ref Start, itemLetzteEndeZeitVonHeute);
      if (Start == null)
      {
        regelarbeitszeit = CSeriennummernHelper.Current.GetRegelarbeitszeit(T_Datum.Now);
        // A Regelarbeitszeit without a work start is discarded as a whole, so it supplies neither
        // the start nor the pause below.
        if (regelarbeitszeit != null && regelarbeitszeit.m_XmlArbeitsbeginn == null)
          regelarbeitszeit = (XmlElementRegelarbeitszeit) null;
        if (regelarbeitszeit != null)
          Start = new T_Zeit(regelarbeitszeit.m_XmlArbeitsbeginn.Value);
      }
      T_Zeit tZeit = T_Zeit.Now;
      tZeit.RundeSekundenAufGanzeMinuten();
      if (Start == null)
        Start = new T_Zeit(7, 30, 0);
      // The start never lies in the future: with the 7:30 default and a current time of 6:10, the
      // start becomes 6:10 and the duration zero.
      if (Start.Compare(tZeit) > 0)
        Start.CopyFrom(tZeit);
      newItem.m_XmlTimestamp.Value = CZeitstempelHelper.GetFromDateTime(T_Datum.Now, Start);
      // Hours from start to now. For example, 7:00 to 14:30 gives 7.5 h; with a Regelarbeitszeit
      // pause of 0.5 this yields 7.0 net plus 0.5 pause. If the start came from the last entry,
      // regelarbeitszeit is still null and no pause is deducted.
      double num1 = tZeit.Sub(Start).GetTotalSeconds() / 3600.0;
      double num2 = 0.0;
      if (num1 > 6.0 && regelarbeitszeit != null)
        num2 = regelarbeitszeit.m_XmlPausenzeit.Value;
      newItem.SetNettoZeitCSpanne(num1 - num2, num2);
      if (itemLetzteEndeZeitVonHeute != null && !string.IsNullOrEmpty(itemLetzteEndeZeitVonHeute.m_XmlBaustellenName.Value))
        newItem.m_XmlBaustellenName.Value = itemLetzteEndeZeitVonHeute.m_XmlBaustellenName.Value;
      // Staff order: a subclass hook first, then the last entry's IDs, then the stored default
      // selection, and finally the logged-in user.
      if (this.HabeEingabeFuerBeliebigeMitarbeiter)
      {
        if (!this.InitMitAngIDArrayFuerBeliebigeMitarbeiter(newItem))
        {
          if (itemLetzteEndeZeitVonHeute == null)
          {
            if (CStdZettelView_EditBase.m_DefaultNutzerAuswahl.Count > 0)
            {
              foreach (string Name in (IEnumerable<string>) CStdZettelView_EditBase.m_DefaultNutzerAuswahl)
                this.InitFromNutzer(Name, newItem.m_XmlMitarbeiterIDArray.GetList(), newItem.m_XmlAngestelltenIDArray.GetList());
            }
            else
              this.InitFromNutzer(this.m_DefaultNutzer, newItem.m_XmlMitarbeiterIDArray.GetList(), newItem.m_XmlAngestelltenIDArray.GetList());
          }
          else
          {
            // The IDs are appended as they are, so the new item lists the same people as today's
            // last entry.
            newItem.m_XmlMitarbeiterIDArray.GetList().AddRange((IEnumerable<int>) itemLetzteEndeZeitVonHeute.m_XmlMitarbeiterIDArray.GetList());
            newItem.m_XmlAngestelltenIDArray.GetList().AddRange((IEnumerable<int>) itemLetzteEndeZeitVonHeute.m_XmlAngestelltenIDArray.GetList());
          }
        }
      }
      else
        this.InitFromNutzer(this.m_DefaultNutzer, newItem.m_XmlMitarbeiterIDArray.GetList(), newItem.m_XmlAngestelltenIDArray.GetList());
      return newItem;
    }
}
