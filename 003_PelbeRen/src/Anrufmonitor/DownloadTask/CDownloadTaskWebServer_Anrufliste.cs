/*
 * Fetches new office calls with the command "XamAnrufliste". Before the request,
 * InitAktualisierenTask_CanLock opens the stored call file and picks a cutoff timestamp, and
 * InitHttpPostData sends it as "timestamp". The reply is parsed into m_XmlData, which GetData
 * creates on first use. The update step then reads HasNewData and m_OriginalDoc to merge old and
 * new calls.
 */
using ObbeNex.Base;
using PelbeRen.Base;
using WebServerBase.DownloadTask;
using ObbeNex.Download;
using ObbeNex.XMLHelper;
using PelbeRen.Anrufmonitor.WebServerDataXml;
using WebServerBase.WebServerDataXml;
using PelbeRen.Anrufmonitor.DocView;
using PelbeRen.Anrufmonitor.XMLElement;
using ObbeNex;
using PlattformSpecific.Download;

namespace PelbeRen.Anrufmonitor.DownloadTask
{
public class CDownloadTaskWebServer_Anrufliste : CDownloadTaskWebServer_XmlDoc
{
    public CWebServerDataXml_Anrufe m_XmlData;
    public CAnruflisteDoc m_OriginalDoc;
    private DateTime? m_LastZeitStempel;

    protected override string GetCommand()
    {
        return "XamAnrufliste";
    }

    protected override CWebServerDataXml GetData()
    {
        if (m_XmlData == null)
        {
            m_XmlData = new CWebServerDataXml_Anrufe(this);
        }

        return m_XmlData;
    }

    protected override bool HabeInitAktualisierenTask()
    {
        return true;
    }

    protected override CSuccessResult InitAktualisierenTask_CanLock()
    {
        // The cutoff starts seven days back and is kept when no file exists or bResetAll is set.
        m_LastZeitStempel = DateTime.Now.AddDays(-7);
        m_OriginalDoc = new CAnruflisteDoc();
        if (!m_OriginalDoc.GetFile().Exists)
        {
            // Null tells the merge step there are no stored calls to keep.
            m_OriginalDoc = null;
            return CSuccessResult.OK();
        }
        if (!bResetAll)
        {
            //vorhandene Daten einlesen
            var Task = m_OriginalDoc.OnOpenDocument();
            Task.Wait();
            if (!CSuccessResult.Success(Task.Result))
            {
                return Task.Result;
            }
            // Keeps the later of the current cutoff and each stored timestamp: a newest call from
            // two days ago moves the cutoff there, while one from ten days ago leaves the
            // seven-day default.
            foreach (var Element in m_OriginalDoc.m_Anrufe.GetList())
            {
                if (m_LastZeitStempel == null) // erste Eintrag des letzte verlesen
                {
                    m_LastZeitStempel = Element.m_XmlTimestamp.Value;
                }
                else if (Element.m_XmlTimestamp.Value.CompareTo(m_LastZeitStempel.Value) > 0)
                {
                    m_LastZeitStempel = Element.m_XmlTimestamp.Value;
                }
            }
        }

        return CSuccessResult.OK();
    }

    protected override bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref string Fehlermeldung)
    {
        if (!base.InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung))
        {
            return false;
        }

        // The cast needs the platform-specific array type; any other type throws
        // InvalidCastException.
        if (m_LastZeitStempel != null)
        {
            ((CHttpPostDataEntityArray_PlattformSpecific)HttpPostDataEntityArray).AddPostData("timestamp", XmlElementDataValueZeitstempel.GetZeitstempelAsString(m_LastZeitStempel.Value));
        }

        return true;
    }

    /// <summary>
    /// Reads m_XmlData, which GetData creates, so it must run after the download; before GetData,
    /// the null field would throw.
    /// </summary>
    public bool HasNewData()
    {
        if (m_XmlData.m_Anrufe.GetList().Count > 0)
        {
            return true;
        }

        return false;
    }
}
}
