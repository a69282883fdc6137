/*
 * Content page for one material item that builds two frames from its values: an article frame
 * titled with the article number and a price frame. GetFrameContentList adds them in that order.
 */
using PelbeRen.Material.XMLElement;
using ObbeNex.DocView;
using ObbeNex.Pages;
using System.Collections.Generic;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.DownloadTask;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Material.Pages
{
	internal class PageMaterialContent : ObbeNex.DocView.CContentView
	{
		private XmlElementMaterial m_Content;

		public PageMaterialContent( XmlElementMaterial _Content )
		{
			m_Content = _Content;
		}

		/// <summary>
		/// Lists the matchcode, both short texts without labels, and the price unit followed by the
		/// unit of measure. For example, price unit 100 and unit m give "100 m".
		/// </summary>
		protected void AddFrameContent_Artikel( List<CFrameContent> content )
		{
			CFrameContent_ActionList item = new CFrameContent_ActionList( this,
				new CFrameContent_ActionListItem[] {
					new CFrameContent_ActionListItem( "Matchcode", m_Content.m_XmlMatchcode.Value, null, false ),
					new CFrameContent_ActionListItem( "", m_Content.m_XmlKurztext1.Value, null, false ),
					new CFrameContent_ActionListItem( "", m_Content.m_XmlKurztext2.Value, null, false ),
					new CFrameContent_ActionListItem( "Preiseinheit", string.Format( "{0} {1}", m_Content.m_XmlPreiseinheit.Value, m_Content.m_XmlMasseinheit.Value ), null, false ),
				}, m_Content.m_XmlArtikelnummer.Value, null );
			content.Add( item );
		}

		/// <summary>
		/// Adds the Brutto, Netto, EVP, Strecke and Anfrage prices, each paired with the item's
		/// currency, through CFrameContentGrid.AddContentWert. It then wraps them in a frame titled
		/// Preis.
		/// </summary>
		protected void AddFrameContent_Preis(	List<CFrameContent> content )
		{
			List<CFrameContent_ActionListItem> items = new List<CFrameContent_ActionListItem>();
			ObbeNex.Controls.CFrameContentGrid.AddContentWert( items, "Brutto", m_Content.m_XmlBrutto.Value, m_Content.m_XmlWaehrung.Value );
			ObbeNex.Controls.CFrameContentGrid.AddContentWert( items, "Netto", m_Content.m_XmlNetto.Value, m_Content.m_XmlWaehrung.Value );
			ObbeNex.Controls.CFrameContentGrid.AddContentWert( items, "EVP", m_Content.m_XmlEVP.Value, m_Content.m_XmlWaehrung.Value );
			ObbeNex.Controls.CFrameContentGrid.AddContentWert( items, "Strecke", m_Content.m_XmlStrecke.Value, m_Content.m_XmlWaehrung.Value );
			ObbeNex.Controls.CFrameContentGrid.AddContentWert( items, "Anfrage", m_Content.m_XmlAnfrage.Value, m_Content.m_XmlWaehrung.Value );

			CFrameContent_ActionList item = new CFrameContent_ActionList( this, items, "Preis", null );
			content.Add( item );
		}

		/// <summary>
		/// The order of these calls sets the order of the frames in the list.
		/// </summary>
		protected override void GetFrameContentList( List<CFrameContent> content )
		{
			AddFrameContent_Artikel(content);
			AddFrameContent_Preis(content);
		}
	}
}
