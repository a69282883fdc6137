/*
 * Builds the MAUI row template for time-list items: a heading label on top, then a horizontal row
 * with four word-wrapping text labels on the left and a vertical icon column on the right. All
 * content comes from bindings on the row's binding context. Property names are formed by adding a
 * key to fixed prefixes, so "Baustelle" binds m_TextZeile_Baustelle for the text and
 * m_bShow_TextZeile_Baustelle for visibility. The factory runs once per created row, and Parent is
 * dereferenced inside it, so Parent must be non-null whenever a row is built.
 */
using PelbeRen.ZeitmgmtBase.Base;
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.Pages;
using PelbeRen.ZeitmgmtBase.XMLElement;
using Microsoft.Maui.Layouts;
using ObbeNex.Controls;
using ObbeNex.Base;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using SkiaSharp;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using ObbeNex.DataTemplates;

namespace PelbeRen.ZeitmgmtBase.DataTemplates
{
    class DataTemplate_ZeitBaseItem : DataTemplate_UeberschriftZeitKlassifizierung
    {
        public static DataTemplate Create(CTabHeaderCtrlItem_BaseZeitliste? Parent)
        {
            return
                new DataTemplate(() =>
                {
                    CStackLayout ZeitZeile = new CStackLayout();
                    ZeitZeile.Orientation = StackOrientation.Horizontal;
                    ZeitZeile.HorizontalOptions = LayoutOptions.FillAndExpand;
                    ZeitZeile.Spacing = 0;

                    CStackLayout TextZeilen = new CStackLayout();
                    TextZeilen.Orientation = StackOrientation.Vertical;
                    TextZeilen.HorizontalOptions = LayoutOptions.FillAndExpand;
                    TextZeilen.Spacing = 0;
                    TextZeilen.Add(

                        CreateTextLabel("Baustelle"),
                        CreateTextLabel("MitAng"),
                        CreateTextLabel("Taetigkeit"),
                        CreateTextLabel("ZeitUndDauer")

                    );
                    // The labels are empty here and show values only once the row's binding
                    // context supplies the m_TextZeile_ properties.
                    ZeitZeile.Add(TextZeilen.GetMainView());  // werden später gefüllt

                    CStackLayout Icons = new CStackLayout();
                    Icons.Orientation = StackOrientation.Vertical;
                    Icons.HorizontalOptions = LayoutOptions.End;
                    // This is checked each time a row is created, so the refresh icon appears only
                    // if HabeIconAktualisieren returns true at that moment; the Location icon is
                    // always added.
                    if(Parent!.HabeIconAktualisieren())
                        Icons.Add(CreateImage("Aktualisieren"));
                    Icons.Add(CreateImage("Location"));
                    ZeitZeile.Add(Icons.GetMainView());


                    CStackLayout GesamtContent = new CStackLayout();
                    GesamtContent.Orientation = StackOrientation.Vertical;
                    GesamtContent.HorizontalOptions = LayoutOptions.FillAndExpand;
                    GesamtContent.Spacing = 0;
                    // The heading label from the base class goes above the text-and-icon row.
                    GesamtContent.Add(CreateLabelUeberschrift(), ZeitZeile.GetMainView());

                    return GesamtContent.GetMainView();
                });

        }

        public static CLabel CreateTextLabel(string Binding)
        {
            var NewLabel = MFViewCell.CreateTransparentLabel("");
            NewLabel.LineBreakMode = LineBreakMode.WordWrap;
            // For example, "Taetigkeit" binds the text to m_TextZeile_Taetigkeit and the
            // visibility to m_bShow_TextZeile_Taetigkeit.
            NewLabel.SetBinding(Label.TextProperty, "m_TextZeile_" + Binding);
            NewLabel.SetBinding(VisualElement.IsVisibleProperty, "m_bShow_TextZeile_" + Binding);
            return NewLabel;
        }

        /// <summary>
        /// Maps a key such as "Location" to the resource-name property m_ResName_IconLocation and
        /// the visibility property m_bShow_IconLocation, then hands both to the two-argument base
        /// overload.
        /// </summary>
        protected static Microsoft.Maui.Controls.Image CreateImage(string Binding)
        {
            return CreateImage("m_ResName_Icon" + Binding, "m_bShow_Icon" + Binding);
        }
    }
}
