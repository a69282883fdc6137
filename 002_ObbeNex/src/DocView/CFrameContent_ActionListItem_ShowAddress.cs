using System.Text;

namespace ObbeNex.DocView
{
    /// <summary>
    /// Map item labeled "Adresse anzeigen" whose tap opens the helper's location URI.
    /// AddAsSimpleTextMitTap adds a link-styled text frame showing the address; tapping it creates
    /// an item and opens the map.
    /// </summary>
    public class CFrameContent_ActionListItem_ShowAddress : CFrameContent_ActionListItem_Map
    {
        //===============================================================================
        public CFrameContent_ActionListItem_ShowAddress(string _Strasse, string _Plz, string _Ort, string _Land) : base("Adresse anzeigen", _Strasse, _Plz, _Ort, _Land)
        {
        }

        //===============================================================================
        protected override string GetUri()
        {
            return m_MapLocationHelper.GetLocationUri();
        }

        //===============================================================================
        static private void ShowAddress(string Strasse, string Plz, string Ort, string Land)
        {
            // A new item is created per tap from the captured address parts.
            CFrameContent_ActionListItem_ShowAddress fi = new CFrameContent_ActionListItem_ShowAddress(Strasse, Plz, Ort, Land);
            fi.DoAction();
        }

        //===============================================================================
        public static void AddAsSimpleTextMitTap(ObbeNex.Pages.PageBaseWithProgress ParentContentPage, List<CFrameContent> content, string FrameTitle, string AdressTitle, string Strasse, string Plz, string Ort, string Land)
        {
            // The postal code and place are joined with a space, then the title, street and that
            // line are joined with newlines via CCommon.AppendText.
            StringBuilder strbPLZOrt = new StringBuilder(Plz);
            Base.CCommon.AppendText(strbPLZOrt, Ort, " ");

            StringBuilder strb = new StringBuilder(AdressTitle);
            Base.CCommon.AppendText(strb, Strasse, "\n");
            Base.CCommon.AppendText(strb, strbPLZOrt.ToString(), "\n");

            // An empty result adds no frame at all.
            if (strb.Length == 0)
            {
                return;
            }

            CFrameContent_SimpleText_MitTap fi = new CFrameContent_SimpleText_MitTap(ParentContentPage, FrameTitle, strb.ToString(), 1, () => CFrameContent_ActionListItem_ShowAddress.ShowAddress(Strasse, Plz, Ort, Land));
            // The frame is shown styled as a link.
            fi.m_bShowAsLink = true;
            content.Add(fi);
        }
    }
}
