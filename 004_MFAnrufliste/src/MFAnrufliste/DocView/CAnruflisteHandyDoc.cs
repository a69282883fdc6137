/*
 * Stores the handy call list as one XML array and merges new platform call-log entries into it.
 * UpdateFromCallLog fetches the calls and appends unknown ones with a looked-up customer name. It
 * saves on change, stamps the shared status record and optionally refreshes widgets.
 */
using MFAnrufliste.Base;
using MFAnrufliste.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using System.Linq;

namespace MFAnrufliste.DocView
{
    public class CAnruflisteHandyDoc : CSimpleOnlyDataDocument
    {
        #region Ctor und abstrakte Methoden

        public XmlElementAnrufHandyItemArray m_Anrufe = new XmlElementAnrufHandyItemArray();

        public CAnruflisteHandyDoc() : base("XINI", "Monitor", "Handy")
        {
        }

        public override string GetProjektTitle()
        {
            return "Anrufe Handy";
        }

        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            // The same array is registered whether loading or saving, so the stored XML and
            // m_Anrufe mirror each other.
            AddXmlElement(m_Anrufe);
        }

        public override bool HabeZugangsrecht()
        {
            return true;
        }
        #endregion

        #region publice Methoden

        /// <summary>
        /// Holds the last non-empty customer-lookup error of the latest update. It is reset when
        /// each update starts and again by the view once the warning is shown.
        /// </summary>
        public string m_LetzteWarnungVonZuordnungTelZuKnd;

        public async Task<CSuccessResult> UpdateFromCallLog(CProgressControl Progress, bool bResetAll = false, bool bDoUpdateWidgets = true)
        {
            m_LetzteWarnungVonZuordnungTelZuKnd = null;
            List<XmlElementAnrufHandyItem> Array = new List<XmlElementAnrufHandyItem>();
            CSuccessResult Result = await CSpecialAnruflisteFeatures.GetHandyAnrufe(Array);
            // Keeps the first 100 calls in the order the platform delivered them; later entries
            // are dropped before merging.
            while (Array.Count > 100)
            {
                Array.RemoveAt(Array.Count - 1);
            }
            if (CSuccessResult.Success(Result))
            {
                bool bChanged = false;
                if (bResetAll && m_Anrufe.GetList().Count > 0)
                {
                    m_Anrufe.GetList().Clear();
                    bChanged = true;
                }
                // Comparison uses a snapshot of the list taken before this run, so two equal calls
                // inside the same fetch are both added.
                List<XmlElementAnrufHandyItem> bisher = new List<XmlElementAnrufHandyItem>();
                bisher.AddRange(m_Anrufe.GetList());
                for (int i = 0; i < Array.Count; i++)
                {
                    XmlElementAnrufHandyItem Item = Array[i];
                    if (!HasItem(Item, bisher))
                    {
                        // Progress is reported only for new calls. For example, if only the last
                        // two of 40 fetched calls are new, it shows 39/40 and then 40/40.
                        Progress?.SetProgress(i + 1, Array.Count, $"Lese {i + 1}/{Array.Count}");
                        // The lookup's return value is ignored. Only a non-empty name replaces the
                        // participant, and an error is kept as a warning without stopping the
                        // merge.
                        CSpecialAnruflisteFeatures.KundensucheMitTelNr(Item.m_XmlRufnummer.Value, out string KundenNamen, out string Fehlermeldung);
                        if (!string.IsNullOrEmpty(Fehlermeldung))
                        {
                            m_LetzteWarnungVonZuordnungTelZuKnd = Fehlermeldung;
                        }
                        if (!string.IsNullOrEmpty(KundenNamen))
                        {
                            Item.m_XmlTeilnehmer.Value = KundenNamen;
                        }
                        m_Anrufe.GetList().Add(Item);
                        bChanged = true;
                    }
                }
                Progress?.SetProgressIndeterminate("Bitte warten...");
                if (bChanged)
                {
                    m_Anrufe.UpdateDataArray();
                    await OnSaveDocument();
                }
            }
            // This runs after success and failure alike, so the status record receives the latest
            // fetch result either way.
            CAnruflisteInfoUeberDatenstand.Current.m_PropAnrufliste.SetNow(Result);
            if (bDoUpdateWidgets)
            {
                CSpecialAnruflisteFeatures.UpdateWidgets();
            }
            return Result;
        }

        private static bool HasItem(XmlElementAnrufHandyItem NewItem, List<XmlElementAnrufHandyItem> Anrufe)
        {
            foreach (XmlElementAnrufHandyItem Other in Anrufe)
            {
                if (IsItemEqual(NewItem, Other) == true)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Two calls match when both ID and timestamp are equal. Number, participant and other
        /// fields are not compared.
        /// </summary>
        private static bool IsItemEqual(XmlElementAnrufHandyItem NewItem, XmlElementAnrufHandyItem Other)
        {
            if(Other.m_XmlID.Value != NewItem.m_XmlID.Value)
            {
                return false;
            }
            if(Other.m_XmlTimestamp.Value.CompareTo(NewItem.m_XmlTimestamp.Value) != 0)
            {
                return false;
            }
            return true;
        }

        #endregion
    }
}
