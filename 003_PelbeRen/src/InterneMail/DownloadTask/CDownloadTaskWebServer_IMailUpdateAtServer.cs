/*
 * Uploads one queued mail change (XmlElement_IMailUpdateAtServer) with the command
 * "XamIMailUpdateAtServer". InitHttpPostData moves the local photo file names out of the item.
 * When CServerSchnittstelleDaten.m_bSupportSendFileContentBinary is set, it posts the item XML as
 * "Data" and adds each photo as a binary stream, either scaled down or as the raw file. Otherwise
 * it replaces ":n:" placeholders in m_XmlFotoliste with inline "ext:<extension>;<base64>" strings
 * and posts the XML after that. With no item, only the base post data goes out. The reply is
 * parsed into m_XmlData, which GetData creates on first use.
 */
using PelbeRen.InterneMail.WebServerDataXml;
using PelbeRen.InterneMail.XMLElement;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Download;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using PlattformSpecific.Download;
using System;
using System.Collections.Generic;
using System.Text;
using WebServerBase.Base;
using WebServerBase.DownloadTask;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.InterneMail.DownloadTask
{
    public class CDownloadTaskWebServer_IMailUpdateAtServer : CDownloadTaskWebServer_XmlDoc
    {
        /// <summary>
        /// With this constructor m_XmlAddItem stays null, so InitHttpPostData adds only the base
        /// post data.
        /// </summary>
        public CDownloadTaskWebServer_IMailUpdateAtServer() : this(null)
        {
        }

        public CDownloadTaskWebServer_IMailUpdateAtServer(XmlElement_IMailUpdateAtServer _XmlAddItem)
        {
            m_XmlAddItem = _XmlAddItem;
        }

        public CWebServerDataXml_IMailUpdateAtServer m_XmlData;

        /// <summary>
        /// Changed in place by InitHttpPostData: its external photo list is emptied, and matching
        /// photo list entries are replaced with embedded image data.
        /// </summary>
        public XmlElement_IMailUpdateAtServer? m_XmlAddItem;

        protected override string GetCommand()
        {
            return "XamIMailUpdateAtServer";
        }

        protected override CWebServerDataXml GetData()
        {
            if (m_XmlData == null) m_XmlData = new CWebServerDataXml_IMailUpdateAtServer(this);
            return m_XmlData;
        }

        protected override bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref string Fehlermeldung)
        {
            if (!base.InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung)) return false;

            if (m_XmlAddItem != null)
            {
                // Wir haben Bilder => diese folgend umwandeln
                List<string> LokaleBilder = new List<string>();
                // The names are copied before the list is cleared, so the XML serialised below
                // carries no local file names while LokaleBilder still holds them for reading.
                LokaleBilder.AddRange(m_XmlAddItem.m_XmlExternalFotoFilenameListe.GetList());
                m_XmlAddItem.m_XmlExternalFotoFilenameListe.GetList().Clear();
                if (CServerSchnittstelleDaten.m_bSupportSendFileContentBinary)
                {
                    // The XML is serialised before any stream is added; the photos follow as
                    // separate binary parts, one per file name.
                    string TmpOutPutXML = m_XmlAddItem.GetAsXMLString();
                    ((CHttpPostDataEntityArray_PlattformSpecific)HttpPostDataEntityArray).AddPostData("Data", TmpOutPutXML);

                    for (int i = 0; i < LokaleBilder.Count; i++)
                    {
                        MFFSFile TempFile = MFFSFileSystem.GetFile(LokaleBilder[i]);
                        // One missing file aborts the whole post with an error message and false.
                        if (!TempFile.Exists)
                        {
                            // das hier sollte zwar nicht passieren, aber sicher ist sicher
                            Fehlermeldung = "Nich alle Bilder können gelesen werden.";
                            return false;
                        }
                        ObbeNex.Controls.CSKImageDataFromStream? TempImage = null;
                        // Only in BeiBedarfVerkleinern mode is the image re-encoded from the file
                        // stream; in any other mode TempImage stays null and the raw file is sent.
                        if (CFotoDokuOptions.Current.m_Local.m_Mode == T_FotoDokuOption_Mode.BeiBedarfVerkleinern)
                        {
                            using (System.IO.Stream ImageStream = TempFile.OpenRead())
                                TempImage = ObbeNex.Controls.ImageWithZoom.GetSKDataFromStream(ImageStream, CFotoDokuOptions.Current, out SkiaSharp.SKSizeI DummySize);
                        }
                        // Falls back to the unmodified file when scaling produced no data.
                        if (TempImage == null || TempImage.m_SKData == null)
                        {
                            ((CHttpPostDataEntityArray_PlattformSpecific)HttpPostDataEntityArray).AddBinaryStream(TempFile.Name, TempFile.Length, TempFile.OpenRead());
                        }
                        else
                        {
                            ((CHttpPostDataEntityArray_PlattformSpecific)HttpPostDataEntityArray).AddBinaryStream(TempFile.Name, TempImage.m_SKData.Size, TempImage.m_SKData.AsStream());
                            // The image object is handed to the post array for disposal later,
                            // because its data stream is still needed when the request is sent.
                            HttpPostDataEntityArray.AddForDisposeLater(TempImage);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < m_XmlAddItem.m_XmlFotoliste.GetList().Count; i++)
                    {
                        string Filename = m_XmlAddItem.m_XmlFotoliste.GetList()[i];
                        // Only entries shaped like ":n:" are placeholders. With two local photos,
                        // ":1:" becomes index 1 and is replaced; ":2:", ":x:" or "::" stay
                        // unchanged.
                        if (Filename.Length > 2 && Filename.StartsWith(":") && Filename.EndsWith(":"))
                        {
                            Filename = Filename.Substring(1, Filename.Length - 2);
                            if (int.TryParse(Filename, out int ImageIndex) && ImageIndex >= 0 && ImageIndex < LokaleBilder.Count)
                            {
                                bool bReadOK;
                                string InsertBase64, filenameExt;
                                // The scaling mode decides between a scaled image with no markings
                                // (an empty path list) and the file content as Base64 as it
                                // stands.
                                if (CFotoDokuOptions.Current.m_Local.m_Mode == T_FotoDokuOption_Mode.BeiBedarfVerkleinern)
                                    bReadOK = ObbeNex.Controls.ImageWithZoom.GetImageMitMarkierungAsBase64(new List<CDrawingObjectPath>(), LokaleBilder[ImageIndex], CFotoDokuOptions.Current, out InsertBase64, out filenameExt);
                                else
                                    bReadOK = CFileHelper.GetFileContentAsBase64(LokaleBilder[ImageIndex], out InsertBase64, out filenameExt);

                                if (!bReadOK)
                                {
                                    Fehlermeldung = "Nich alle Bilder können gelesen werden.";
                                    return false;
                                }
                                // The result is "ext:" plus the extension reported by the reader,
                                // then ";" and the Base64 data, stored back at the same list
                                // position.
                                StringBuilder strB = new StringBuilder("ext:");
                                strB.Append(filenameExt);
                                strB.Append(";");
                                strB.Append(InsertBase64);
                                m_XmlAddItem.m_XmlFotoliste.GetList()[i] = strB.ToString();
                            }
                        }
                    }

                    // Serialised only after every replacement, so the posted XML contains the
                    // embedded images.
                    string TmpOutPutXML = m_XmlAddItem.GetAsXMLString();
                    ((CHttpPostDataEntityArray_PlattformSpecific)HttpPostDataEntityArray).AddPostData("Data", TmpOutPutXML);
                }
            }
            return true;
        }


    }


}
