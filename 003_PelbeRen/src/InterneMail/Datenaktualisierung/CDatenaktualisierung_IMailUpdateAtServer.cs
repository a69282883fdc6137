/*
 * Uploads the pending entries stored in the internal mail document to the server, one download
 * task per entry. DoAktualisierung sets m_CurItem, and then the base run calls CreateDownloadTask,
 * which builds the task for that item. OnDataLoaded turns the server's success flag into the
 * result. Sent entries are removed and the document is saved after each one. Entries that failed
 * with a non-connection error are marked so later runs skip them. Failures are gathered into one
 * error message.
 */
using PelbeRen.InterneMail.DocView;
using PelbeRen.InterneMail.DownloadTask;
using PelbeRen.InterneMail.XMLElement;
using ObbeNex.Base;
using System.Collections.Generic;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.DownloadTask;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.InterneMail.Datenaktualisierung
{
    public class CDatenaktualisierung_IMailUpdateAtServer : CDatenaktualisierungInterneMailBase<CDownloadTaskWebServer_IMailUpdateAtServer>
    {
        /// <summary>
        /// Must be set before each base.DoAktualisierung call, because CreateDownloadTask reads it
        /// to build the request.
        /// </summary>
        private XmlElement_IMailUpdateAtServer m_CurItem;

        public CDatenaktualisierung_IMailUpdateAtServer(CAssistentSchritt_DatenaktualisierungBase _Parent)
        : base(_Parent)
        {
        }

        public override string GetBezeichnung()
        {
            return "ausstehende interne Mails synchronisieren";
        }

        protected override CSuccessResult OnDataLoaded(CDownloadTaskWebServer_IMailUpdateAtServer DownloadTask)
        {
            if (DownloadTask.m_XmlData.m_Result.m_XmlSuccess.Value)
                return CSuccessResult.OK();
            else
                return CSuccessResult.Fehler(DownloadTask.m_XmlData.m_Result.m_XmlFehler.Value);
        }

        protected override CDownloadTaskWebServer_IMailUpdateAtServer CreateDownloadTask()
        {
            return new CDownloadTaskWebServer_IMailUpdateAtServer(m_CurItem);
        }

        protected override CSuccessResult DoAktualisierung()
        {
            List<XmlElement_IMailUpdateAtServer> UploadFehler = new List<XmlElement_IMailUpdateAtServer>();
            List<string> MessageArray = new List<string>();

            // uploadArray laden
            CInterneMailDoc UpdateAtServerArray = new CInterneMailDoc();
            // A missing document or an empty pending list means there is nothing to send, which
            // counts as success.
            if (UpdateAtServerArray.GetFile().Exists == false)
                return CSuccessResult.OK();

            var task = UpdateAtServerArray.OnOpenDocument();
            task.Wait();
            if (!CSuccessResult.Success(task.Result))
                return task.Result;

            if (UpdateAtServerArray.m_IMailUpdateAtServerArray.GetList().Count == 0)
                return CSuccessResult.OK();

            CSuccessResult enResult;
            var XmlArray = UpdateAtServerArray.m_IMailUpdateAtServerArray.GetList();
            // The loop walks backwards, so RemoveAt(i) only shifts entries that were already
            // handled.
            for (int i = XmlArray.Count - 1; i >= 0; i--)
            {
                // Progress counts down, for example "5/5", then "4/5" and so on, while the total
                // shrinks as entries are removed.
                SetProgress(0, string.Format("{0}/{1}", i + 1, XmlArray.Count));

                m_CurItem = XmlArray[i];

                //defekte laden nicht hochladen
                if (!m_CurItem.WarBereitsFehlerBeimUpload())
                {
                    enResult = base.DoAktualisierung();

                    if (CSuccessResult.Success(enResult))
                    {
                        // Absenden ok
                        XmlArray.RemoveAt(i);
                        var task_OnSave = UpdateAtServerArray.OnSaveDocument();
                        task_OnSave.Wait();
                        // A failed local save is fatal only for a new mail, because the entry
                        // stays stored and may be sent again. Read-flag and delete entries
                        // continue.
                        if (!CSuccessResult.Success(task_OnSave.Result) && !m_CurItem.IstZumSetzenGelesenFlag() && !m_CurItem.IstZumLoeschenFlag())
                            return CSuccessResult.Fehler("Es wurde eine neue iMail zum Server gesendet konnte aber lokal nicht entfernt/aktualisiert werden und wird deshalb evtl. erneut versendet!");
                        // XmlArray is fetched from the document again after saving, before the
                        // loop goes on to the lower index.
                        XmlArray = UpdateAtServerArray.m_IMailUpdateAtServerArray.GetList();
                    }
                    else
                    {
                        MessageArray.Add(enResult.Fehlermeldung);
                        UploadFehler.Add(m_CurItem);

                        // interne Mail schlägt immer wieder fehl, weil JSON Formatfehler
                        if (!CSuccessResult_FehlerKeineVerbindung.IstFehlerKeineVerbindung(enResult))
                        {
                            m_CurItem.m_XmlFehlerBeimUpload.Value = CSuccessResult.GetFehlermeldung(enResult);
                            var task_OnSaveFehler = UpdateAtServerArray.OnSaveDocument();
                            task_OnSaveFehler.Wait();
                            XmlArray = UpdateAtServerArray.m_IMailUpdateAtServerArray.GetList();
                        }
                    }
                }
            }

            // alles gesendet ?
            if (UploadFehler.Count > 0)
            {
                System.Text.StringBuilder SB = new System.Text.StringBuilder();
                // The second number is the count still pending after removals; for example, two
                // failures out of five entries with three sent gives "2/2 nicht abgeglichen."
                SB.AppendFormat("{0}/{1} nicht abgeglichen.", UploadFehler.Count, XmlArray.Count);

                for (int i = 0; i < MessageArray.Count; i++)
                {
                    SB.Append("\n");
                    // Messages are numbered only when there is more than one.
                    if (MessageArray.Count > 1)
                        SB.AppendFormat("{0}/{1} ", i + 1, MessageArray.Count);
                    SB.Append(MessageArray[i]);
                }

                return CSuccessResult.Fehler(SB.ToString());
            }
            else
                return CSuccessResult.OK();
        }

    }
}
