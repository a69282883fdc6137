/*
 * Models one rubric of access-right settings as an XML element that holds an ordered list of value
 * tuples. A CZugangsInformationBase adds itself to a CZugangsrechtCommonBase when it is
 * constructed, and each tuple adds itself to its parent's list when it is constructed, so the list
 * order is construction order. That order drives position-based copying in InitFrom, the overview
 * text, default resets, and the order in which tuples are handed to the XML layer.
 * CZugangsInformation puts a boolean main-access tuple first and shortens the overview when that
 * flag is off.
 */
using ObbeNex.Base;
using ObbeNex.Data;
using ObbeNex.XMLHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WebServerBase.Zugriffsrechte;

public class CZugangsInformationBase : XmlElementComplexData
{
    /// <summary>
    /// Each name pairs an internal key with an external label. The internal part is passed as the
    /// name to the XML element base classes and is used to build property keys; the external part
    /// is printed in overview lines.
    /// </summary>
    public static CInternalExternalName ZugangsInformation_MainZugang = new("MainZugang", "Zugang");
    public static CInternalExternalName ZugangsInformation_Rubrik_Dokument = new("Dokument", "Dokument");
    public static CInternalExternalName ZugangsInformation_Rubrik_Dokument_HabePreise = new("HabePreise", "Preise zeigen");
    public static CInternalExternalName ZugangsInformation_Rubrik_Dokument_HabeZeitbedarf = new("HabeZeitbedarf", "Zeitbedarf zeigen");
    public static CInternalExternalName ZugangsInformation_Rubrik_Dokument_ErlaubteTypen = new("ErlaubteTypen", "Dokumenttypen");
    /// <summary>
    /// A tuple key is joined to its rubric key, so "AnzDokumenteOhneZuteilung" under rubric
    /// "Dokument" becomes the property key "DokumentAnzDokumenteOhneZuteilung".
    /// </summary>
    public static CInternalExternalName ZugangsInformation_Rubrik_Dokument_OhneZuordnung = new("AnzDokumenteOhneZuteilung", "Anzeige Dokumente ohne Bearbeiter");
    public static CInternalExternalName ZugangsInformation_Rubrik_Dokument_AndererBearbeiter = new("AnzDokumenteAndererBearbeiter", "Anzeige Dokumente anderer Bearbeiter");
    public static CInternalExternalName ZugangsInformation_Rubrik_ProspektBrowser = new("ProspektBrowser", "Prospekte");
    public static CInternalExternalName ZugangsInformation_Rubrik_Element_Aendern = new("Aendern", "Ändern");
    public static CInternalExternalName ZugangsInformation_Rubrik_Element_Loeschen = new("Loeschen", "Löschen");
    public static CInternalExternalName ZugangsInformation_Rubrik_Element_Neuanlage = new("Neuanlage", "Neuanlage");
    public static CInternalExternalName ZugangsInformation_Rubrik_Element_Verschieben = new CInternalExternalName("Verschieben", "Verschieben");
    public static CInternalExternalName ZugangsInformation_Rubrik_Element_Duplizieren = new CInternalExternalName("Duplizieren", "Duplizieren");

    public static CInternalExternalName ZugangsInformation_Rubrik_Kunden = new CInternalExternalName("Kunden", "Kunden");
    public static CInternalExternalName ZugangsInformation_Rubrik_Posten = new CInternalExternalName("Posten", "Posten");
    public static CInternalExternalName ZugangsInformation_Rubrik_Material = new CInternalExternalName("Material", "Material");

    public static CInternalExternalName ZugangsInformation_Rubrik_Anrufmonitor = new CInternalExternalName("Anrufmonitor", "Anrufe Büro");

    public static CInternalExternalName ZugangsInformation_Rubrik_InterneMail = new CInternalExternalName("InterneMail", "interne Mails");

    public static CInternalExternalName ZugangsInformation_Rubrik_Termine = new CInternalExternalName("Termine", "Terminplaner");
    public static CInternalExternalName ZugangsInformation_Rubrik_Termine_OhneZuordnung = new CInternalExternalName("TermineOhneZuordnung", "Anzeige Termine ohne Zuordnung");
    public static CInternalExternalName ZugangsInformation_Rubrik_Termine_AndererNutzer = new CInternalExternalName("AndererNutzer", "Anzeige Termine anderer Mitarbeiter");
    public static CInternalExternalName ZugangsInformation_Rubrik_Termine_AbwesenheitenImTerminplaner = new CInternalExternalName("AbwImPlan", "Anzeige Abwesenheiten im Terminplaner");

    public static CInternalExternalName ZugangsInformation_BearbeiterInfos_Rubrik = new("BearbeiterInfos", "Zuordnung");
    public static CInternalExternalName ZugangsInformation_Bearbeiter = new("Bearbeiter", "Bearbeiter");
    public static CInternalExternalName ZugangsInformation_Nutzer = new("Nutzer", "Nutzer");

    public static CInternalExternalName ZugangsInformation_Rubrik_Projekte = new("Projekte", "Projekte");
    public static CInternalExternalName ZugangsInformation_Rubrik_Wartungen = new("Wartungen", "Wartungen");    
    public static CInternalExternalName ZugangsInformation_Rubrik_Objekte = new("Objekte", "Objekte");
    
    /// <summary>
    /// Projekte and Objekte both use these names through CZugangsInformation_PrjBase, and the
    /// rubric prefix keeps their keys apart, for example "ProjekteOhneZuordnung" and
    /// "ObjekteOhneZuordnung".
    /// </summary>
    public static CInternalExternalName ZugangsInformation_Rubrik_DokOhneZuordnung = new("OhneZuordnung", "Anzeige auch ohne Zuordnung");
    public static CInternalExternalName ZugangsInformation_Rubrik_DokAndererMitarbeiter= new("AndereMitarbeiter", "Anzeige auch anderer Bearbeiter");
    
    
    public static CInternalExternalName ZugangsInformation_Rubrik_NotizenAendern = new("Notizen", "Notizen ändern");

    public static CInternalExternalName ZugangsInformation_Rubrik_BstPlaner = new CInternalExternalName("BstPlaner", "Baustellenplaner");
    public static CInternalExternalName ZugangsInformation_Rubrik_BstPlaner_OhneZuordnung = new CInternalExternalName("BstPlanerOhneZuordnung", "Anzeige Baustellen ohne Zuordnung");
    public static CInternalExternalName ZugangsInformation_Rubrik_BstPlaner_AndererMitarbeiter = new CInternalExternalName("BstPlanerAndererMitarbeiter", "Anzeige Baustellen anderer Mitarbeiter");
    public static CInternalExternalName ZugangsInformation_Rubrik_BstPlaner_PlanerNotiz = new CInternalExternalName("BstPlanerPlanerNotiz", "Anzeige Planernotizen");

    /// <summary>
    /// The internal string, such as "StdZettelExtInp_U25", is what goes into XML names and property
    /// keys. Renaming a field leaves those unchanged, but editing the string changes the names that
    /// values are stored under.
    /// </summary>
    public static CInternalExternalName ZugangsInformation_Rubrik_StdZettel = new CInternalExternalName("StdZettel", "Stundenzettel/Zeiterfassung");
    public static CInternalExternalName ZugangsInformation_Rubrik_StdZettel_EingabeBeliebig = new CInternalExternalName("StdZettelFuerAlle", "Zeiterfassung für andere Mitarbeiter möglich");
    public static CInternalExternalName ZugangsInformation_Rubrik_StdZettel_GPSOption = new CInternalExternalName("StdZettelGPSOptV2", "GPS Erfassung bei Zeiteingabe");
    public static CInternalExternalName ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe = new CInternalExternalName("StdZettelExtInp", "erweiterte Zeiteingabe");
    public static CInternalExternalName ZugangsInformation_Rubrik_StdZettel_AlleBaustellen = new CInternalExternalName("StdZettelAlleBst", "alle Baustellen wählbar");
    public static CInternalExternalName ZugangsInformation_Rubrik_StdZettelGesamtanzeige = new CInternalExternalName("StdZettelGesAnz", "Stundenzettel Gesamt");
    public static CInternalExternalName ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeRegiestunden = new CInternalExternalName("StdZettelExtInp_Regie", "Eingabe Regiestunden");
    public static CInternalExternalName ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeU125 = new CInternalExternalName("StdZettelExtInp_U125", "Eingabe ÜbStd 12.5%");
    public static CInternalExternalName ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeU25 = new CInternalExternalName("StdZettelExtInp_U25", "Eingabe ÜbStd 25%");
    public static CInternalExternalName ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeFreieEingabe1 = new CInternalExternalName("StdZettelExtInp_F1", "Eingabe freie Eingabe 1");
    public static CInternalExternalName ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeFreieEingabe2 = new CInternalExternalName("StdZettelExtInp_F2", "Eingabe freie Eingabe 2");
    public static CInternalExternalName ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeAusloese = new CInternalExternalName("StdZettelExtInp_Ausloese", "Eingabe Auslöse");
    public static CInternalExternalName ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeStundenart_ZWG = new CInternalExternalName("StdZettelExtInp_ZWG", "Lohnart ZWG");
    public static CInternalExternalName ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeStundenart_Urlaub = new CInternalExternalName("StdZettelExtInp_Urlaub", "Lohnart Urlaub");
    public static CInternalExternalName ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeStundenart_Krank = new CInternalExternalName("StdZettelExtInp_Krank", "Lohnart Krank");
    public static CInternalExternalName ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeStundenart_Feiertag = new CInternalExternalName("StdZettelExtInp_Feiertag", "Lohnart Feiertag");
    public static CInternalExternalName ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeStundenart_UBGAFG = new CInternalExternalName("StdZettelExtInp_UBGAFG", "Lohnart ÜBG/AFG");
    public static CInternalExternalName ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeStundenart_SKUG = new CInternalExternalName("StdZettelExtInp_SKUG", "Lohnart S-KUG");
    public static CInternalExternalName ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeStundenart_Praemie = new CInternalExternalName("StdZettelExtInp_Praemie", "Lohnart Prämie");
    public static CInternalExternalName ZugangsInformation_Rubrik_Zeitliste = new CInternalExternalName("Zeitliste", "Zeitliste");
    public static CInternalExternalName ZugangsInformation_Rubrik_Zeitliste_FuerAlle = new CInternalExternalName("ZeitlisteAlle", "Zeitliste für alle Mitarbeiter");
    public static CInternalExternalName ZugangsInformation_Rubrik_Abwesenheiten = new CInternalExternalName("Abwesenheiten", "Abwesenheiten");
    public static CInternalExternalName ZugangsInformation_Rubrik_Abwesenheiten_FuerAlle = new CInternalExternalName("AbwesenheitenAlle", "Abwesenheiten für alle Mitarbeiter");
    public static CInternalExternalName ZugangsInformation_Rubrik_ReduziereFotoGroesse_Main = new CInternalExternalName("ReduziereFotogroesse", "reduziere Fotogröße");
    public static CInternalExternalName ZugangsInformation_Rubrik_ReduziereFotoGroesse = new CInternalExternalName("ReduziereFotogroesse_Einstellung", "Einstellung");
    public static CInternalExternalName ZugangsInformation_Rubrik_ReduziereFotoGroesse_Qualitaet = new CInternalExternalName("ReduziereFotogroesse_Qualitaet", "Qualität");
    public static CInternalExternalName ZugangsInformation_Rubrik_ReduziereFotoGroesse_MaxBreiteHoehe = new CInternalExternalName("ReduziereFotogroesse_MaxBreiteHoehe", "max. Breite/Höhe");




    /// <summary>
    /// Tuples read m_Rubrik.m_Internal in their constructors to build property keys, and
    /// CZugangsInformation prints m_Rubrik.m_External when main access is off.
    /// </summary>
    public CInternalExternalName m_Rubrik;

    /// <summary>
    /// Filled only through AddTupel. Two instances of the same rubric type must list their tuples
    /// in the same positions, or InitFrom pairs the wrong values.
    /// </summary>
    protected List<CZugangsInformationTupelBase> m_TupelArray = new();

    /// <summary>
    /// Derived constructors run after this body, so m_Rubrik is already set when they create tuples
    /// that read it.
    /// </summary>
    public CZugangsInformationBase(CZugangsrechtCommonBase _Main, CInternalExternalName _Rubrik) : base(_Rubrik.m_Internal)
    {
        _Main.Add(this);
        m_Rubrik = _Rubrik;
    }

    /// <summary>
    /// Called from the tuple base constructor. There is no duplicate check, so a tuple constructed
    /// twice with this parent appears twice in the list.
    /// </summary>
    public void AddTupel(CZugangsInformationTupelBase Tupel)
    {
        m_TupelArray.Add(Tupel);
    }

    /// <summary>
    /// Copies by position, pairing tuple idx here with tuple idx in Other. Other needs at least as
    /// many tuples, or the index access throws ArgumentOutOfRangeException; any extra tuples in
    /// Other are ignored. A pair of tuples with different generic types is skipped by the tuple's
    /// own InitFrom.
    /// </summary>
    public virtual void InitFrom(CZugangsInformationBase Other)
    {
        for (int idx = 0; idx < m_TupelArray.Count; idx++)
        {
            CZugangsInformationTupelBase tp = m_TupelArray[idx];
            CZugangsInformationTupelBase otherTp = Other.m_TupelArray[idx];
            tp.InitFrom(otherTp);
        }
    }

    /// <summary>
    /// Joins the "Label: value\n" line of each visible tuple in list order, and returns an empty
    /// string if no tuple is visible.
    /// </summary>
    public virtual string GetUeberblick()
    {
        StringBuilder Sb = new StringBuilder("");
        foreach (CZugangsInformationTupelBase data in m_TupelArray)
        {
            if (data.IsVisibleForUser())
            {
                Sb.Append(data.GetUeberblick());
            }
        }
        return Sb.ToString();
    }

    /// <summary>
    /// Loading and saving run the same code: bSave and Version are not consulted, and every tuple,
    /// visible or not, goes to AddXmlElement in list order.
    /// </summary>
    protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
    {
        // wir wollen beim rückschreiben in die xml die gleiche reihenfolge wie bei Auslesen.
        // die standardmethode macht das nicht, daher gleiches Problem wie bei XmlElementComplexData
        foreach (CZugangsInformationTupelBase data in m_TupelArray)
        {
            AddXmlElement(data);
        }
    }

    /// <summary>
    /// Each tuple resets its own property, and the main-access flag is reset along with the rest.
    /// </summary>
    public void SetToDefault()
    {
        foreach (CZugangsInformationTupelBase data in m_TupelArray)
        {
            data.SetToDefault();
        }
    }
}

/// <summary>
/// A rubric with an on/off main-access flag. That flag is always first in the tuple list, because
/// it is created right after the base constructor and before any derived constructor adds its own
/// tuples.
/// </summary>
public class CZugangsInformation : CZugangsInformationBase
{
    /// <summary>
    /// The flag's property key is the rubric key plus "MainZugang", for example
    /// "DokumentMainZugang", and its default is false. _Main serves both as the container that
    /// receives this rubric and as the CAppProperties store for the flag.
    /// </summary>
    public CZugangsInformation(CZugangsrechtBase _Main, CInternalExternalName _Rubrik) : base(_Main, _Rubrik)
    {
        m_PropMainZugang = new(_Main, this, ZugangsInformation_MainZugang, false);
    }

    /// <summary>
    /// With main access off, only one line with the rubric label is returned, for example
    /// "Terminplaner: nein\n". With it on, every visible tuple is listed, starting with "Zugang:
    /// ja\n". If the list holds only the main tuple, the newline becomes a space, so an enabled
    /// Anrufmonitor gives "Zugang: ja " with no line break.
    /// </summary>
    public override string GetUeberblick()
    {
        if (m_PropMainZugang.m_Value == false)
        {
            return string.Format("{0}: {1}\n", m_Rubrik.m_External, m_PropMainZugang.GetUeberblickValue());
        }
        string ret = base.GetUeberblick();
        if (m_TupelArray.Count == 1)
        {
            ret = ret.Replace('\n', ' ');
        }
        return ret;
    }

    public bool m_MainZugang
    {
        get { return m_PropMainZugang.m_Value; }
        set { m_PropMainZugang.m_Value = value; }
    }

    /// <summary>
    /// Has the same effect as assigning m_MainZugang, but goes through the tuple's InitFrom(bool).
    /// </summary>
    public void SetMainZugang(bool bValue)
    {
        m_PropMainZugang.InitFrom(bValue);
    }

    public CZugangsInformationTupel_Bool m_PropMainZugang;
}
