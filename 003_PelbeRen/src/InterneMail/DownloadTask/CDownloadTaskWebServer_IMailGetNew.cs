/*
 * Asks the web server for new internal mails with the command "XamIMailGetNew". Before the
 * request, InitAktualisierenTask_CanLock opens the local mail document if its file exists and,
 * unless bResetAll is set, collects the GUIDs of unread received mails, the GUIDs of sent mails
 * whose read receipt is still missing, and the newest item timestamp. InitHttpPostData then posts
 * that timestamp, if one was found, together with both GUID lists. The reply is parsed into
 * m_XmlData, which GetData creates on first use, and HasNewData inspects it afterwards.
 */
using PelbeRen.InterneMail.DocView;
using PelbeRen.InterneMail.WebServerDataXml;
using ObbeNex.Base;
using ObbeNex.Download;
using PlattformSpecific.Download;
using System;
using System.Collections.Generic;
using WebServerBase.DownloadTask;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.InterneMail.DownloadTask
{
    public class CDownloadTaskWebServer_IMailGetNew : CDownloadTaskWebServer_XmlDoc
    {
        public CWebServerDataXml_InterneMail m_XmlData;

        public CInterneMailDoc m_OriginalDoc;


        /// <summary>
        /// Stays null when there is no local document, when bResetAll is set, or when the document
        /// has no items; in those cases no "timestamp" field is posted.
        /// </summary>
        private DateTime? m_LastZeitStempel = null;

        protected override string GetCommand()
        {
            return "XamIMailGetNew";
        }

        protected override CWebServerDataXml GetData()
        {
            if (m_XmlData == null) m_XmlData = new CWebServerDataXml_InterneMail(this);
            return m_XmlData;
        }

        protected override bool HabeInitAktualisierenTask()
        {
            return true;
        }

        protected override CSuccessResult InitAktualisierenTask_CanLock()
        {
            // lokales Dokument öffnen und die m_LastZeitStempel ermitteln
            m_OriginalDoc = new CInterneMailDoc();
            // Without a local file, m_OriginalDoc is set back to null and both GUID lists stay
            // empty, so the server gets no filter information.
            if (!m_OriginalDoc.GetFile().Exists)
            {
                // es gibt noch keine Dokumente. Dann kann auchkein Zeitpunkt für das letzte Update mitgegeben werden
                m_OriginalDoc = null;
                return CSuccessResult.OK();
            }
            // Bei ResetAll werden keine GuidArrays benötigt, da der Server dann eh immer alle geleseden Einträge schicken kann
            else if (!bResetAll)
            {
                var OpenResult = m_OriginalDoc.OnOpenDocument();
                // Blocks until the document is opened; a failed open returns its own result and
                // ends the initialisation.
                OpenResult.Wait();
                if (!CSuccessResult.Success(OpenResult.Result)) return OpenResult.Result;

                // Keeps the largest m_XmlTimestamp over all items; for items at 10:00, 12:30 and
                // 11:15, m_LastZeitStempel ends as 12:30.
                foreach (var Item in m_OriginalDoc.m_InterneMails.GetList())
                {
                    if (Item.IstGesendeteIMail())
                    {
                        if (!Item.RueckmeldungWurdeGelesen())
                        {
                            // Sent mails are listed only while their read receipt is missing;
                            // received mails are listed only while m_XmlGelesen is false.
                            GuidArray_GesendetUndUngelesen.Add(Item.m_XmlGuid.Value);
                        }
                    }
                    else if (!Item.m_XmlGelesen.Value)
                    {
                        GuidArray_EmpfangenUndUngelesen.Add(Item.m_XmlGuid.Value);
                    }

                    // Was hier wohl besser wäre:   a) m_LastZeitStempel = aktueller Zeitpunkt (lokales system)
                    //                                              oder    b) der neuste m_Timestamp aller Einträge.? 
                    // Ich entscheide mich für b, da es dadurch vermeidbar ist, dass sich der Server oder das lokale System irren (zeitlich)
                    if (m_LastZeitStempel == null) m_LastZeitStempel = Item.m_XmlTimestamp.Value;
                    else if (Item.m_XmlTimestamp.Value.CompareTo(m_LastZeitStempel.Value) > 0) m_LastZeitStempel = Item.m_XmlTimestamp.Value;
                }
            }
            return CSuccessResult.OK();
        }

        protected override bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref string Fehlermeldung)
        {
            if (!base.InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung))
                return false;

            // The cast requires the platform-specific post array, because only that type offers
            // AddPostData here.
            if (m_LastZeitStempel != null)
                ((CHttpPostDataEntityArray_PlattformSpecific)HttpPostDataEntityArray).AddPostData("timestamp",
                    ObbeNex.XMLHelper.XmlElementDataValueZeitstempel.GetZeitstempelAsString((DateTime)m_LastZeitStempel));

            // Both lists are posted on every request, also when they are empty.
            HttpPostDataEntityArray.AddStringListe("EmpfangenUndUngelesen", GuidArray_EmpfangenUndUngelesen);
            HttpPostDataEntityArray.AddStringListe("GesendetUndUngelesen", GuidArray_GesendetUndUngelesen);

            return true;
        }

        /// <summary>
        /// Filled by InitAktualisierenTask_CanLock and read by InitHttpPostData, so the init step
        /// has to run before the post data is built.
        /// </summary>
        List<string> GuidArray_EmpfangenUndUngelesen = new List<string>();
        List<string> GuidArray_GesendetUndUngelesen = new List<string>();

        public bool HasNewData()
        {
            // Any non-empty list in the reply counts as new data: new mails, received or sent
            // GUIDs now marked read, or read timestamps.
            if (m_XmlData.m_InterneMails.GetList().Count > 0) return true;
            if (m_XmlData.m_XmlGuidEmpfangenUndGelesen.GetList().Count > 0) return true;
            if (m_XmlData.m_XmlGuidGesendetUndGelesen.GetList().Count > 0) return true;
            if (m_XmlData.m_XmlGesendetUndGelesenZeitstempel.GetList().Count > 0) return true;
            return false;
        }

    }

}
