/*
 * Holds a table of holidays that is loaded and saved as XML by the base document, and reports
 * which holidays fall on a given day and month. The constructor passes three fixed strings to the
 * base. UpdateComponentsForLoadOrSave registers the single XML element m_XmlData, and AddFeiertage
 * later scans it. No view and no new-document assistant are provided, since both factory methods
 * return null.
 */
using System;
using System.Collections.Generic;

using ObbeNex.DocView;
using ObbeNex.Base;

using PelbeRen.Termine.XMLElement;
using PelbeRen.Termine.Base;

namespace PelbeRen.Termine.DocView
{
        public class CFeiertagDoc : CSimpleOnlyDataDocument
        {
                public CSuccessResult m_SuccessLaden;
                public XmlElementFeiertagDoc m_XmlData = new XmlElementFeiertagDoc();

                public CFeiertagDoc()
                        : base("XINI", "Termine", "Feiertage")
                {
                }

                #region CBasisDocView
                public override CView CreateView()
                {
                        return null;
                }

                public override String GetProjektTitle()
                {
                        return "Feiertage";
                }

                #endregion

                #region CBasisDoc
                protected override ObbeNex.AssistentBase.CAssistentMainPage_NewDocument CreateNewDocumentAssistent()
                {
                        return null;
                }
                /// <summary>
                /// m_XmlData is registered the same way for loading and saving, whatever bSave and
                /// Version are.
                /// </summary>
                protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
                {
                        AddXmlElement(m_XmlData);
                }
                #endregion
                /// <summary>
                /// Matches on day and month only, so the year in Datum plays no part in the match.
                /// Jahrestag entries are skipped unless bAuchJahrestage is true. Matches are
                /// appended to Liste without clearing it, and each new entry carries the caller's
                /// Datum rather than a date taken from the table.
                /// </summary>
                public void AddFeiertage(T_Datum Datum, List<CFeiertagInfoTermin> Liste, bool bAuchJahrestage)
                {
                        foreach (XmlElementFeiertag XmlData in m_XmlData.GetList())
                        {
                                if (XmlData.m_XmlTag.Value == Datum.Tag && XmlData.m_XmlMonat.Value == Datum.Monat)
                                {
                                        if (bAuchJahrestage == true || XmlData.m_XmlFeiertagTyp.Value != CFeiertagInfo.FEIERTAGTYP_JAHRESTAG)
                                        {
                                                Liste.Add(new CFeiertagInfoTermin(Datum, XmlData.m_XmlBezeichnung.Value, XmlData.m_XmlFeiertagTyp.Value));
                                        }
                                }
                        }
                }
        }
}
