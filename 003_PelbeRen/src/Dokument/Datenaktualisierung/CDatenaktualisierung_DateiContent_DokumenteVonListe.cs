/*
 * Downloads one batch of document files handed out by CDatenaktualisierung_DateiContent_Dokument,
 * one file at a time, and reports a combined result. The owning step makes every decision about
 * download, network, access and status info, so a batch behaves like its owner restricted to its
 * own file list.
 */
using ObbeNex.Base;
using PelbeRen.Dokument.DocView;
using PelbeRen.Dokument.WebServerDataXml;
using PlattformSpecific.Download;
using System;
using System.Collections.Generic;
using System.Linq;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.DownloadTask;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.Dokument.Datenaktualisierung
{
    class CDatenaktualisierung_DateiContent_DokumenteVonListe : CDatenaktualisierungBase
    {
        private CDatenaktualisierung_DateiContent_Dokument m_Datenaktualisierung;
        private int m_LfdNr;
        private List<string> m_Dateien = new List<string>();

        internal CDatenaktualisierung_DateiContent_DokumenteVonListe(CAssistentSchritt_DatenaktualisierungBase _Parent, CDatenaktualisierung_DateiContent_Dokument _Datenaktualisierung, List<String> _Dateien, int _LfdNr)
            : base(_Parent)
        {
            m_LfdNr = _LfdNr;
            m_Datenaktualisierung = _Datenaktualisierung;
            // Copies the names, so later changes to the caller's list do not affect this batch.
            m_Dateien.AddRange(_Dateien);
        }

        public override string GetBezeichnung()
        {
            // E.g. the owner label "Dokument (abc)" and batch 3 give "Dokument (abc) Teil 3".
            return String.Format("{0} Teil {1}", m_Datenaktualisierung.GetBezeichnung(), m_LfdNr);
        }

        protected override CSuccessResult DoAktualisierung()
        {
            List<(string,CSuccessResult)> Nichtabgeglichen = new List<(string,CSuccessResult)>();
            for (int i = 0; i < m_Dateien.Count; i++)
            {
                SetProgress(-1, String.Format("{0}/{1} {2}", i + 1, m_Dateien.Count, m_Dateien[i]));
                // Cancellation is checked before each file, so a cancel stops the loop with an
                // OperationCanceledException.
                cancelTokenSource.Token.ThrowIfCancellationRequested();
                // Each task carries a single file, and the owner fills its data object before the
                // owner runs it.
                CDownloadTaskWebServer_DateiContent DownloadTask = new CDownloadTaskWebServer_DateiContent(m_Datenaktualisierung.GetCommand(), new List<string>() { m_Dateien[i] }, m_Datenaktualisierung);
                DownloadTask.m_Data = m_Datenaktualisierung.GetWebServerDataXml_P(DownloadTask);
                CSuccessResult Result = m_Datenaktualisierung.DoAktualisierung_P(DownloadTask);
                // A failing file does not stop the loop; it is recorded with its result and the
                // remaining files continue.
                if (!CSuccessResult.Success(Result))
                    Nichtabgeglichen.Add((m_Dateien[i], Result));
            }

            CSuccessResult DatenaktualisierungsResult = CSuccessResult.OK(null);
            if (Nichtabgeglichen.Count > 0)
            {
                // The message cites the first failed file, e.g. 3 of 10 failures give "3/10 nicht
                // abgeglichen. Z.B." followed by that file and its error text.
                String strLastNoUpdateFile = Nichtabgeglichen[0].Item1;
                CSuccessResult LastNoUpdateFileResult = Nichtabgeglichen[0].Item2;
                DatenaktualisierungsResult = CSuccessResult.Fehler(String.Format("{0}/{1} nicht abgeglichen. Z.B. {2}\n{3}", Nichtabgeglichen.Count, m_Dateien.Count, strLastNoUpdateFile, CSuccessResult.GetFehlermeldung(LastNoUpdateFileResult)));
            }

            // The data status is recorded for both outcomes, success and failure.
            CInfoUeberDatenstandBase.SetNow(m_Datenaktualisierung.GetDatenstandInfo_P(), DatenaktualisierungsResult, this);
            return DatenaktualisierungsResult;
        }

        protected override WebServerBase.Datenaktualisierung.CDatenaktualisierungNetworkProperty GetNetwork()
        {
            return m_Datenaktualisierung.GetNetwork_P();
        }

        protected override bool NeedForStart_Verbindungstest()
        {
            return m_Datenaktualisierung.NeedForStart_Verbindungstest_P();
        }

        protected override bool NeedForStart_Zugangsrecht()
        {
            return m_Datenaktualisierung.NeedForStart_Zugangsrecht_P();
        }

        protected override bool HabeZugangsrecht()
        {
            return m_Datenaktualisierung.HabeZugangsrecht_P();
        }
    }
}
