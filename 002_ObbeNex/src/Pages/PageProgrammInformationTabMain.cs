using System;
using System.Text;
using System.Collections.Generic;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;
using PlattformSpecific;
using PlattformSpecific.NotificationImpl;
using ObbeNex.App;
using ObbeNex.Controls;
using ObbeNex.DocView;

namespace ObbeNex.Pages
{
    public class PageProgrammInformationTabMain : PageProgrammInformationTab
    {
        /// <summary>
        /// The address parts are passed to AddAsSimpleTextMitTap in street, postal code, city,
        /// country order.
        /// </summary>
        private string BesucherAdresse_Strasse = "Musterstraße 1";
        private string BesucherAdresse_Plz = "12345";
        private string BesucherAdresse_Ort = "Musterstadt";
        private string BesucherAdresse_Land = "";

        private string Firmenanschrift_Strasse = "Beispielweg 2";
        private string Firmenanschrift_Plz = "12345";
        private string Firmenanschrift_Ort = "Musterstadt";
        private string Firmenanschrift_Land = "";

        public PageProgrammInformationTabMain(PageBaseWithProgress _Parent) : base(_Parent, "Information")
        {
        }

        private string GetBuildTime()
        {
            return CBuildTime.Current;
        }

        private string GetProgrammInfo()
        {
            StringBuilder sb = new();
            sb.Append(CProgrammInformation.GetPrgName());
            sb.Append(" ");
            sb.Append(CProgrammInformation.GetPrgVersion());
            sb.Append("\n");

            sb.Append("Datum: ");
            sb.Append(GetBuildTime());
            sb.Append("\n");

            // DateTime.Now reads the device clock in local time, so the end year follows the
            // device's own setting.
            DateTime dt = DateTime.Now;

            sb.Append("(C)opyright: 2017");
            if (dt.Year > 2017)
                sb.Append($" - {dt.Year}");

            return sb.ToString();
        }

        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            int TapCount = 2;
            // The negated value is computed once and used both for the toast text and for the
            // stored flag, so the message always names the state being switched on or off.
            var Action = new System.Action(() =>
            {
                bool bOn = !CTraceFile.Current.UseTraceFile;
                CNotificator.DoShowToast((bOn) ? "Trace eingeschaltet" : "Trace ausgeschaltet");
                CTraceFile.Current.UseTraceFile = bOn;
            });

            // TapCount and Action are handed to the tap-aware text frame, which decides when the
            // toggle runs; nothing here calls Action directly.
            content.Add(new CFrameContent_SimpleText_MitTap(m_ParentContentPage, "Programminfo", GetProgrammInfo(), TapCount, Action));

            content.Add(new CFrameContent_SimpleText(m_ParentContentPage, "Firma", "Beispiel Datentechnik\nInhaberin Erika Mustermann"));

            CFrameContent_ActionListItem_ShowAddress.AddAsSimpleTextMitTap(m_ParentContentPage, content, "Besucheradresse", "", BesucherAdresse_Strasse, BesucherAdresse_Plz, BesucherAdresse_Ort, BesucherAdresse_Land);
            CFrameContent_ActionListItem_ShowAddress.AddAsSimpleTextMitTap(m_ParentContentPage, content, "Firmenanschrift", "", Firmenanschrift_Strasse, Firmenanschrift_Plz, Firmenanschrift_Ort, Firmenanschrift_Land);

            // The Tel and EMail items receive the page for their actions, the Internet item gets
            // only its text, and the Fax item is a plain item without an action.
            content.Add(new CFrameContent_ActionList(m_ParentContentPage, new CFrameContent_ActionListItem[] {
                new CFrameContent_ActionListItem_Tel(m_ParentContentPage, "Tel", "030-000 000 0 - 0"),
                new CFrameContent_ActionListItem("Fax", "030-000 000 0 - 24"),
                new CFrameContent_ActionListItem_EMail(m_ParentContentPage, "EMail", "info@beispiel-datentechnik.example"),
                new CFrameContent_ActionListItem_Internet("Internet", "www.beispiel-datentechnik.example"),
                }, "Kommunikation"));

            // AppInfo.ShowSettingsUI opens the operating system's settings page for this app; the
            // frame is titled with the current runtime platform name.
            content.Add(new CFrameContent_ActionList(m_ParentContentPage, new CFrameContent_ActionListItem[] {
                new CFrameContent_ActionListItem("", "App-Berechtigungen anzeigen", AppInfo.ShowSettingsUI)
                }, Device.RuntimePlatform));

            content.Add(new CFrameContent_SimpleText(m_ParentContentPage, "Hinweis", "Dieses Programm hat nur einen eingeschränkten Funktionsumfang. Auf unserer Internetseite erhalten Sie Informationen zu unseren verfügbaren Programmen."));
        }
    }
}
