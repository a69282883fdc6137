/*
 * List frame of attachment file names. Selecting an entry opens the local document when a matching
 * one exists, and otherwise downloads and runs the file.
 */
using ObbeNex.DocView;
using ObbeNex.Pages;
using System;
using System.Collections.Generic;
using Microsoft.Maui.Controls;

namespace PelbeRen.Dokument.Base
{
    public class CFrameContent_ListView_DokumentAnhaenge : CFrameContent_ListView_String
    {
        public CFrameContent_ListView_DokumentAnhaenge(PageBaseWithProgress _Parent, List<string> SonstDateien, string _FrameTitle)
            : base(_Parent, _FrameTitle)
        {
            foreach (string Filename in SonstDateien)
            {
                m_Data.Add(new CFrameContent_ListView_StringData_DokumentAnhaenge(Filename));
            }
        }

        /// <summary>
        /// For "Plan.abc" whose type is known, the path "Plan" plus "." plus the type's extension
        /// is looked up. An unknown type, or a file that is not there, falls through to the
        /// download.
        /// </summary>
        protected override async void OnItemSelected(CFrameContent_ListView_StringData Item)
        {
            CDocumentTyp DocTyp = CDokumentAnhangDateienverwaltung.GetDocumentTyp(Item.m_Data);
            if (DocTyp != null)
            {
                PelbeRen.Dokument.DocView.CDokumentBaseDoc Doc = DocTyp.CreateDoc();
                ObbeNex.AcrIOReplacement.MFFSFile File = Doc.GetFile(ObbeNex.Base.CFileHelper.GetFilenameWithoutExtension(Item.m_Data) + "."
                                                      + Doc.GetProjektFilesExtension());
                if (File.Exists)
                {
                    await Doc.OpenDocument(m_ParentPage, File);
                    return;
                }
            }

            await WebServerBase.Base.CNachladenDateiTaskHelper.Starte(m_ParentPage,
                new WebServerBase.Base.CNachladenDateiTaskHelper.T_CreateTask(() =>
                {
                    return CDokumentAnhangDateienverwaltung.DownloadAndExecuteFile(m_ParentPage, Item.m_Data);
                }));
        }
    }
}
