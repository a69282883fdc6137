/*
 * Base for Android list widget providers that turns timestamped items into widget rows. Items can
 * be sorted young to old on a copy and are then emitted in order. Whenever the heading text
 * changes, a blank row and a marked heading row are inserted before the item. Subclasses supply
 * the data-state info, which is passed up through the base interface.
 */
using ObbeNex.XMLHelper;
using PlattformSpecific.Android.Widgets;
using System;
using System.Collections.Generic;
using System.Text;

using Android.Content;
using ObbeNex.Widgets;
using ObbeNex.Base;
using PlattformSpecific.Base;
using System.Runtime.Intrinsics.Arm;

namespace ObbeNex.Platforms.Android
{
    public abstract class WidgetListViewProviderGlobal : PlattformSpecific.Android.Widgets.WidgetListViewProvider
    {
        protected abstract CDatenstandInfo GetDatenstandInfo();
        
        public WidgetListViewProviderGlobal(Context context, int appWidgetId) : base(context, appWidgetId)
        {
        }

        protected override IDatenstandInfo GetDatenstandInfoBase()
        {
            return GetDatenstandInfo();
        }

        protected override int GetDefaultCtrlFontSize()
        {
            return CCommon.DefaultCtrlFontSize;
        }

        protected List<WidgetListViewItem> GetListWidgetText_JungAlt<CITEMTYPE>(List<CITEMTYPE> _DataArray) where CITEMTYPE : XmlElementStammdatenMitZeitstempel, IItemMitWidgetView
        {
            List<CITEMTYPE> DataArray = new List<CITEMTYPE>();
            // Sorting a copy leaves the caller's list order unchanged.
            DataArray.AddRange(_DataArray);
            CCommon.SortiereJungAlt(DataArray);
            return GetListWidgetText_NoSort(DataArray);
        }

        protected List<WidgetListViewItem> GetListWidgetText_NoSort<CITEMTYPE>(List<CITEMTYPE> DataArray) where CITEMTYPE : XmlElementStammdatenMitZeitstempel, IItemMitWidgetView
        {
            List<WidgetListViewItem> Text = new List<WidgetListViewItem>();
            // Starts empty, so the first item gets a heading unless its own heading text is also
            // empty.
            string UeberchriftText = "";
            foreach (CITEMTYPE Data in DataArray)
            {
                string strNeuUeberschrift = Data.m_UeberschriftText;
                // Each item is compared only with the previous heading, so items must be grouped
                // by heading: headings A, A, B, A give three heading blocks, with A appearing
                // twice.
                if (!strNeuUeberschrift.Equals(UeberchriftText))
                {   //neu
                    UeberchriftText = strNeuUeberschrift;
                    Text.Add(new WidgetListViewItem(new CWidgetData("", "", false, 0)));

                    string Zeile = "*** " + strNeuUeberschrift + " ***";
                    // The heading row passes true in the same argument position where item rows
                    // pass their red flag.
                    Text.Add(new WidgetListViewItem(new CWidgetData(Zeile, "", true, 0)));
                }

                bool bRed;
                StringBuilder Zeilentext = Data.GetWidgetZeilenInfo(out bRed);
                Text.Add(new WidgetListViewItem(new CWidgetData(Zeilentext.ToString(), Data.GetItemRefData(), bRed, Data.GetWidgetItemIcon())));
            }
            return Text;
        }
    }
}
