/*
 * Shows a GPS tab that captures the device position on demand. Both the image shortcut and the
 * button call OnVerwendeGPSPosition. That method shows progress, awaits a location, restores the
 * data view, stores latitude and longitude in public fields, and refreshes the two value labels.
 * InitFrom can preload coordinates from an existing item. m_bHasData decides both the label text
 * and the HasData result.
 */
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using System;
using Microsoft.Maui.Devices.Sensors;
using PelbeRen.ZeitmgmtStdZettel.XMLElement;

namespace PelbeRen.ZeitmgmtStdZettel.Pages
{
    public class CTabHeaderCtrlItem_GPS
        : CTabHeaderCtrlItem,
        ITabbedDialogBaseTab
    {
        /// <summary>
        /// Placeholder shown in both value labels while no position is known.
        /// </summary>
        static string strNV = "nicht gewählt";

        PageBaseWithProgress m_Parent;
        private CLabel m_lblLatitude;
        private CLabel m_lblLongitude;

        /// <summary>
        /// Public so callers can read the captured coordinates. The coordinate values count only
        /// while m_bHasData is true.
        /// </summary>
        public bool m_bHasData;
        public double m_Latitude;
        public double m_Longitude;

        /// <summary>
        /// Both labels are created through the out parameters before UpdateLabel runs at the end.
        /// This makes them start with the placeholder text.
        /// </summary>
        public CTabHeaderCtrlItem_GPS(PageBaseWithProgress _Parent)
            : base("GPS", "gps.png")
        {
            m_Parent = _Parent;

            CStackLayout stkButtons = new CStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            stkButtons.Add(CCommon.CreateShortcutImage("gps.png",
                OnVerwendeGPSPosition),
                new CStartButton("akt. Position verwenden",
                    OnVerwendeGPSPosition)
                    .GetMainView(null!)
                    );

            CStackLayout stkMain = new CStackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            stkMain.Add(
                stkButtons.GetMainView(),
                CreateLabelLine("Latitude", out m_lblLatitude),
                CreateLabelLine("Longitude", out m_lblLongitude)
                );

            m_Content = stkMain.GetMainView();

            UpdateLabel();
        }
        /// <summary>
        /// Builds one "Title: value" row. The value label goes out to the caller so that
        /// UpdateLabel can change its text later.
        /// </summary>
        private View CreateLabelLine(
            string Title,
            out CLabel lbl
            )
        {
            lbl = CCommon.CreateLabel("");
            CStackLayout stkMain = new CStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            stkMain.Add(
                CCommon.CreateLabel(Title + ": "),
                lbl
                );
            return stkMain.GetMainView();
        }

        public string GetFehlertext()
        {
            return "GPS wählen";
        }

        public CTabHeaderCtrlItem GetTab()
        {
            return this;
        }

        public CDialogSuccessResult HasData()
        {
            return CDialogSuccessResult.OK(m_bHasData, "");
        }

        /// <summary>
        /// False marks this tab as optional, unlike the site and service tabs, which return true.
        /// </summary>
        public bool NeedData()
        {
            return false;
        }

        private void UpdateLabel()
        {
            if (m_bHasData)
            {
                // Both coordinates are formatted by CCommon.GetDoubleValue with 4 as the precision
                // argument.
                m_lblLatitude.Text = CCommon.GetDoubleValue(m_Latitude, 4);
                m_lblLongitude.Text = CCommon.GetDoubleValue(m_Longitude, 4);
            }
            else
            {
                m_lblLatitude.Text = strNV;
                m_lblLongitude.Text = strNV;
            }
        }

        /// <summary>
        /// ShowData runs before the null check, so the progress view is closed even when no
        /// location comes back. A null location leaves the earlier coordinates and labels
        /// unchanged.
        /// </summary>
        private async void OnVerwendeGPSPosition()
        {
            m_Parent.ShowProgress();
            Location? LocDef = await GeolocationHelper.GetLocationAsync(m_Parent);
            m_Parent.ShowData();

            if (LocDef == null)
                return;

            this.m_bHasData = true;
            this.m_Latitude = LocDef.Latitude;
            this.m_Longitude = LocDef.Longitude;

            // A failure while setting the label texts is written to the trace file with message
            // and stack trace, and is not rethrown. The coordinates assigned above are kept.
            try
            {
                UpdateLabel();
            }
            catch (Exception Ex)
            {
                CTraceFile.Current.WriteLine("UpdateLabel\n");
                CTraceFile.Current.WriteLine(Ex.Message);
                CTraceFile.Current.WriteLine("\n");
                CTraceFile.Current.WriteLine(Ex.StackTrace);
                CTraceFile.Current.WriteLine("\n");

            }
        }

        /// <summary>
        /// An item without a location leaves the tab as it is, so the placeholder or earlier values
        /// stay.
        /// </summary>
        internal void InitFrom(XmlElementStdZettelItem Item)
        {
            if (Item.HasLocation())
            {
                this.m_bHasData = true;
                this.m_Latitude = Item.m_XmlLatitude.Value;
                this.m_Longitude = Item.m_XmlLongitude.Value;
                UpdateLabel();
            }
        }
    }
}
