/*
 * Adds a "Datenserver" text block with the server's program date and the server and app interface
 * versions before the base class adds its own content. It shows "n.a." when no server information
 * is available.
 */
using System;
using System.Collections.Generic;

using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Pages;

namespace WebServerBase.Base
{
    public abstract class CInfoUeberDatenstandWebserverBase : CInfoUeberDatenstandBase
    {
        /// <summary>
        /// Version numbers are stored as tenths. For example, 12 gives 1.2, and a comma decimal
        /// separator from the current culture becomes a dot, so 1,2 turns into 1.2.
        /// </summary>
        private string GetVersionsnummerAsString(int Nr)
        {
            return string.Format("{0:0.0}", ((double)Nr) / 10).Replace(',', '.');
        }

        public override void GetFrameContentList(PageBaseWithProgress Parent, List<CFrameContent> content)
        {
            string sInfo;
            if (CServerSchnittstelleDaten.m_HabeInformationen)
            {
                sInfo = CCommon.Concat("\n",
                    $"Programmstand: {CServerSchnittstelleDaten.m_DatumServer}",
                    $"Schnittstelle Server: V{GetVersionsnummerAsString(CServerSchnittstelleDaten.m_VersionSchnittstelleServer)}",
                    $"Schnittstelle Programm: V{GetVersionsnummerAsString(CVersionProgrammSchnittstelle.Versionsnummer)}");
            }
            else
            {
                sInfo = "n.a.";
            }
            content.Add(new CFrameContent_SimpleText(Parent, "Datenserver", sInfo));
            // The server block is added before the base content, so it appears first.
            base.GetFrameContentList(Parent, content);
        }
    }
}
