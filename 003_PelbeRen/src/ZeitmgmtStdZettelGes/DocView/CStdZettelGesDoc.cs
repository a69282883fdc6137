/*
 * Document for the "Stundenzettel Gesamt" module: it holds the item list under the name
 * "StdZettelGes", creates its view and gates access through the same access flag as the data
 * refresh.
 */
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtStdZettelGes.XMLElement;
using ObbeNex.DocView;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.ZeitmgmtStdZettelGes.DocView
{ 
    public class CStdZettelGesDoc : CZeitBaseDoc<XmlElementStdZettelGesItem>
    {
        /// <summary>
        /// Starts with a new, empty item list.
        /// </summary>
        public CStdZettelGesDoc() : base("StdZettelGes", new XmlElementStdZettelGesItemArray())
        {
        }

        public override CView CreateView()
        {
            return new CStdZettelGesView(this);
        }
        public override string GetProjektTitle()
        {
            return "Stundenzettel Gesamt";
        }

        public override bool HabeZugangsrecht()
        {
            return CZugangsrecht.Current.ZugangsInformation_StdZettelGesamtanzeige.m_MainZugang;
        }
    }
}
