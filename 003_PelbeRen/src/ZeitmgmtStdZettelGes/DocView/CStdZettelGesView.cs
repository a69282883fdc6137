/*
 * View for the "Stundenzettel Gesamt" document. It plugs module-specific pieces into the shared
 * time management view: the direct updater, the content page for one item, the overview tab and
 * the data status record.
 */
using PelbeRen.Base;
using PelbeRen.ZeitmgmtBase.Base;
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.Pages;
using PelbeRen.ZeitmgmtStdZettelGes.Datenaktualisierung;
using PelbeRen.ZeitmgmtStdZettelGes.Pages;
using PelbeRen.ZeitmgmtStdZettelGes.XMLElement;
using ObbeNex.Base;
using ObbeNex.Pages;

namespace PelbeRen.ZeitmgmtStdZettelGes.DocView
{ 
    public class CStdZettelGesView : CZeitBaseItemView<XmlElementStdZettelGesItem>
    {
        CStdZettelGesDoc m_StdZettelGesDoc;


        public CStdZettelGesView(CStdZettelGesDoc _StdZettelGesDoc) : base(_StdZettelGesDoc)
        {
            m_StdZettelGesDoc = _StdZettelGesDoc;
            // Sets the inherited updater field, which this view does not read itself.
            m_AktualisierungDirect = new CAktualisierungDirect_StdZettelGes();
        }

        /// <summary>
        /// Creates a content page for the selected item.
        /// </summary>
        override protected PageBaseWithProgress CreatePageShowContent(XmlElementStdZettelGesItem Item)
        {
            return new PageStdZettelGesContent(Item);
        }

        override protected CTabHeaderCtrlItem_BaseZeitUeberblick CreateTabUeberblick()
        {
            return new CTabHeaderCtrlItem_StdZettelGesUeberblick(this);
        }


        /// <summary>
        /// Must match the record used by CDatenaktualisierung_StdZettelGes.
        /// </summary>
        protected override CDatenstandInfo GetDatenstandInfo()
        {
            return CInfoUeberDatenstand.Current.m_PropStundenzettelGesamt;
        }

        public override string GetPageSubTitle()
        {
            return "Überblick Stundenzettel Gesamt";
        }



    }
}
