/*
 * Posts data to a URL over HTTP(S) and writes the response body into a file under app data,
 * returning a success or error result. DownloadImmediate takes the body format from the post data:
 * either the MFDataFormat stream, with ".MFDataFormat" appended to the URI, or a UTF-8 query
 * string. The certificate callback accepts a server whose certificate hash matches the supplied
 * fingerprint. In every other case it accepts only a certificate with no policy errors. The hash
 * it saw is kept so the error text can show it. A static counter adds up the bytes written by all
 * downloads and is read and reset atomically.
 */
using ObbeNex.Base;
using PlattformSpecific.Download;
using PlattformSpecific.PermissionHelper;
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ObbeNex.Download
{

    public class CDownloadImmediate
    {
        public static TimeSpan DefaultHttpClientTimeout = TimeSpan.FromSeconds(999);
        public static TimeSpan HttpClientTimeoutVerbidnungstest = TimeSpan.FromSeconds(10);
        /// <summary>
        /// This counter is shared by all instances and threads. It is only touched through
        /// Interlocked.
        /// </summary>
        private static long m_LengthContentDatenDownload = 0;

        public static void ResetLengthContentDatenDownload() { System.Threading.Interlocked.Exchange(ref m_LengthContentDatenDownload, 0); }
        /// <summary>
        /// Interlocked.Add with 0 reads the 64-bit value atomically, which a plain read of a long
        /// does not guarantee on 32-bit platforms.
        /// </summary>
        public static long GetLengthContentDatenDownload() { return System.Threading.Interlocked.Add(ref m_LengthContentDatenDownload, 0); }

        private static bool StartsWidth( String Val, String Start)
        {
            if (String.IsNullOrEmpty(Val))
                return false;
            return Val.ToLower().StartsWith(Start);
        }
        public const String UrlStartHTTP = "http://";
        public const String UrlStartHTTPS = "https://";

        public static bool IsHttp(string Val) { return StartsWidth(Val, UrlStartHTTP); }
        public static bool IsHttps(string Val) { return StartsWidth(Val, UrlStartHTTPS);  }
                                                                          
        /// <summary>
        /// This is static and shared by all instances. It is set only on the failing https path of
        /// DownloadImmediate.
        /// </summary>
        public static String m_LastServerCertHash = null; 

        private String m_CurFingerabdruckZertifikat;
        /// <summary>
        /// Holds the hash the callback saw most recently on this instance.
        /// </summary>
        private String LastCertHash = null;

        /// <summary>
        /// If the server hash and the configured fingerprint are both non-empty and CompareNoCase
        /// reports them equal (0), the certificate is accepted even with policy errors. Otherwise
        /// the standard chain result decides.
        /// </summary>
        public bool MyRemoteCertificateValidationCallback(System.Object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            String CurHash = certificate.GetCertHashString();
            // The hash is recorded before the decision, so the error path can show the server
            // fingerprint even when the handshake is rejected.
            LastCertHash = CurHash;


            if (!String.IsNullOrEmpty(CurHash) && !String.IsNullOrEmpty(m_CurFingerabdruckZertifikat))
            {
                if (CCompare.CompareNoCase(CurHash, m_CurFingerabdruckZertifikat)==0)
                    return true;
            }
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Reads the server's error body from a WebException. It returns "" for a null exception, a
        /// missing response, or any failure while reading.
        /// </summary>
        public static string ParseExceptionRespose(WebException exception)
        {
            try
            {
                if (exception == null)
                    return "";
                if (exception.Response == null)
                    return "";
                string Antwort = "";

                using (var reader = new System.IO.StreamReader(exception.Response.GetResponseStream()))
                {
                    Antwort = reader.ReadToEnd();
                }
                return Antwort;
            }
            catch (Exception)
            {

            }
            return "";
        }

        public async Task<CSuccessResult> DownloadImmediate(String strUri, String strFingerabdruckZertifikat, String RelAppDataSubDir, String filename, CHttpPostDataEntityArray_PlattformSpecific PostData, CancellationToken cancellationToken, IDownloadImmediateProgress progress, TimeSpan HttpClientTimeout)
        {
            // The callback reads this field, so concurrent downloads on one instance would share
            // the same fingerprint.
            m_CurFingerabdruckZertifikat = strFingerabdruckZertifikat;

            CSuccessResult Res;
            String Fehlermeldung = "";

            try
            {
                // Creates the subfolder under app data if needed. The file name is resolved inside
                // it.
                AcrIOReplacement.MFFSDirectory folder = AcrIOReplacement.MFFSFileSystem.Current.AppData.CreateSubdirectory(RelAppDataSubDir);
                AcrIOReplacement.MFFSFile filepath = folder.GetFile(filename);

                bool bSendMFDataFormat = PostData.IsSendMFDataFormat();
                if (bSendMFDataFormat)
                    strUri += ".MFDataFormat";




                var request = WebRequest.CreateHttp(strUri);
                request.ServerCertificateValidationCallback += MyRemoteCertificateValidationCallback;
                request.Method = "POST";
                request.AllowAutoRedirect = true;
                // Adding 0.5 before the int cast rounds to the nearest millisecond. For example,
                // 999 s gives 999000.
                request.Timeout = (int)(0.5 + HttpClientTimeout.TotalMilliseconds);
                request.ReadWriteTimeout = (int)(0.5 + HttpClientTimeout.TotalMilliseconds);


                if (bSendMFDataFormat)
                {
                    Stream requestStream = request.GetRequestStream();
                    PostData.SendMFDataFormat(requestStream);
                    // Closing the request stream completes the body before GetResponse sends the
                    // request.
                    requestStream.Close();
                }
                else
                {
                    var postData = new UTF8Encoding().GetBytes(PostData.getQuery());
                    request.ContentType = "application/text";
                    // The length is the UTF-8 byte count, not the character count; "ä", for
                    // example, takes two bytes.
                    request.ContentLength = postData.Length;
                    Stream requestStream = request.GetRequestStream();
                    requestStream.Write(postData, 0, postData.Length);
                    requestStream.Close();
                }

                {
                    int iWriteTo = -1;
                    // GetResponse blocks the calling thread. Only the copy to the file is awaited
                    // and observes the cancellation token.
                    using (var response = request.GetResponse())
                    {
                        using (var streamUrl = response.GetResponseStream())
                        {
                            using (var fileStream = filepath.OpenWrite())
                            {
                                progress?.SetProgress(iWriteTo, "Schreibe Antwort");
                                // A cancellation here raises an exception. The catch below turns
                                // it into an error result.
                                await streamUrl.CopyToAsync(fileStream, 4096, cancellationToken);
                            }
                            // The length is added after the write stream has been closed.
                            System.Threading.Interlocked.Add(ref m_LengthContentDatenDownload, filepath.Length);
                        }
                    }
                }
                Res = CSuccessResult.OK();
            }
            catch (Exception ex)
            {
                 
                // Only exceptions that carry an inner exception get the certificate text, and only
                // for https URLs where the callback recorded a hash. The response body is not read
                // in that branch.
                if (ex.InnerException != null)
                {
                    Fehlermeldung = ex.Message;

                    String strType = ex.InnerException.GetType().Name;

                    if (IsHttps(strUri) && !String.IsNullOrEmpty(LastCertHash))
                    {
                        m_LastServerCertHash = LastCertHash;

                        String kmsg = "";
                        // The mismatch text is used when both hashes are known and differ.
                        // Otherwise the advice text shows the server hash.
                        if (!String.IsNullOrEmpty(LastCertHash) && !String.IsNullOrEmpty(strFingerabdruckZertifikat) && CCompare.CompareNoCase(LastCertHash, strFingerabdruckZertifikat)!=0)
                            kmsg = "Fingerabdruck Server-Zertifikat 'S' stimmt nicht mit dem eingegebenen Fingerabdruck 'E' überein.\nS: " + LastCertHash + "\nE: " + strFingerabdruckZertifikat;
                        else
                            kmsg = "Zertifikatfehler!\n1) Versuchen Sie das Server-Zertifikat auf dem Gerät zu installieren.\n2) Prüfen Sie den Fingerabdruck des Zertifikates und geben Sie diesen bei den Zugangsdaten ein.\nFingerabdruck Zertifikat Server: " + LastCertHash;
                        Fehlermeldung = kmsg + "\nFehlermeldung:\n" + Fehlermeldung;
                    }

                }
                else
                {
                    Fehlermeldung = ex.Message;
                    if (ex is WebException webException)
                    {
                        Fehlermeldung += " " + ParseExceptionRespose(webException);
                    }
                }
                Res = CSuccessResult.Fehler(Fehlermeldung);
            }

            return Res;
        }

    }

}
