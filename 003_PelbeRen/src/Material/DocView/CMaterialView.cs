/*
 * View on the material document that sets up the direct material update and, when an item is
 * executed, opens a content page for that item.
 */
using PelbeRen.Base;
using PelbeRen.DocView;
using PelbeRen.Kunden.XMLElement;
using PelbeRen.Material.Pages;
using PelbeRen.Material.XMLElement;
using PelbeRen.Pages;
using ObbeNex.Base;
using ObbeNex.DocView;

namespace PelbeRen.Material.DocView
{
	internal class CMaterialView : CStammdatenView<XmlElementMaterial>
	{
		public CMaterialView( CMaterialDoc _Doc ) : base( _Doc )
		{
			m_AktualisierungDirect = new Datenaktualisierung.CAktualisierungDirect_Material();
		}

		public override void Execute( XmlElementMaterial Item )
		{
			StartNewPage( new PageMaterialContent( Item ) );
		}
	}
}
