// ReSharper disable InconsistentNaming
#pragma warning disable IDE1006 // Benennungsstile

using ObbeNex.Base;
using ObbeNex.Controls;

namespace ObbeNex.Pages
{
    /// <summary>
    /// Builds and holds the control tree of one PageBaseWithProgress: top toolbar, a switching area
    /// for dialogs, progress and page content, a data-state label and a bottom toolbar, stacked
    /// vertically in m_MainPageContainer.
    /// </summary>
    internal class PageBaseWithProgressContent
    {
        internal readonly CStackLayout m_MainPageContainer;         // mein Haupt-Container der da ist von oben nach unten Margin Daten Buttons
        internal readonly CProgressControl m_CtrlProgressContainer;
        internal CDialogMenuCtrl m_Menu;
        internal readonly CToolbarWithMenuAndTitle m_ToolbarOben;  // Haupttoolbar mit Button links und rechts, und Titel Text
        internal readonly CToolbarUnten m_ToolbarUnten;    // Haupttoolbar mit Button unten
        internal readonly CDialogVerwaltung m_DialogVerwaltung;         // Modale Darstellung von Ansichten
        internal readonly CStackLayout m_MainParentCtrl;
        internal readonly CLabel m_LblDatenstand;
        internal readonly StackLayout m_VisibleOnOf;    // dient nur dem ausblenden der List, evtl. noch leerem Label und der darüber noch eingeblendete CProgressControl

        internal PageBaseWithProgressContent(PageBaseWithProgress Parent)
        {
            // Runs before any control below is built.
            COSDesignHelper.InitCurrentDesign();

            m_ToolbarOben = new CToolbarWithMenuAndTitle(Parent);
            m_ToolbarUnten = new CToolbarUnten();
            // The true argument and the wait text go straight to the progress control's
            // constructor.
            m_CtrlProgressContainer = new CProgressControl(true, "Bitte warten...");
            m_DialogVerwaltung = new CDialogVerwaltung(Parent);
            m_Menu = new CDialogMenuCtrl("Menü");

            m_MainParentCtrl = new CStackLayout()
            {
                BackgroundColor = MFColors.m_ColorWindowBackground,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            m_LblDatenstand = CCommon.CreateTextLabel("");
            m_LblDatenstand.BackgroundColor = Colors.Transparent;
            m_LblDatenstand.TextColor = Colors.Gray;
            // Shrinks the label to two thirds of its default size, e.g. 15 becomes 9.99.
            m_LblDatenstand.FontSize *= 0.666;
            m_LblDatenstand.HorizontalOptions = LayoutOptions.EndAndExpand;
            m_LblDatenstand.HorizontalTextAlignment = TextAlignment.End;
            // Starts hidden; nothing in this constructor shows it.
            m_LblDatenstand.IsVisible = false;


            // Mein Haupt-Container der da ist von oben nach unten Margin Daten Buttons
            m_MainPageContainer = new CStackLayout()
            {
                BackgroundColor = MFColors.m_ColorWindowBackground,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            m_VisibleOnOf = new StackLayout()
            {
                BackgroundColor = MFColors.m_ColorWindowBackground,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            // Dialog area, progress control and content parent sit as siblings in one container,
            // in this top-to-bottom order.
            m_VisibleOnOf.Children.Add(m_DialogVerwaltung.GetMainView());
            m_VisibleOnOf.Children.Add(m_CtrlProgressContainer.GetMainView());
            m_VisibleOnOf.Children.Add(m_MainParentCtrl.GetMainView());

            // Vertical order of the page: top toolbar, switching area, data-state label, bottom
            // toolbar.
            m_MainPageContainer.Add(
                        m_ToolbarOben.GetMainView(),
                        m_VisibleOnOf,
                        m_LblDatenstand,
                        m_ToolbarUnten.GetMainView()
                    );

            PlatformHelper.Set_iOS_SafeArea(Parent, m_MainPageContainer);

            // Both margins are 10 on every side.
            m_MainParentCtrl.Margin = new Thickness(10.0, 10.0, 10.0, 10.0);
            m_LblDatenstand.Margin = new Thickness(10.0, 10.0, 10.0, 10.0);
        }
    }
}
