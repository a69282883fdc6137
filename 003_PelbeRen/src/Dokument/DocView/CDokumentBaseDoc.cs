/*
 * A document of one document type, whose whole content is the single XML element m_Daten created
 * by that type. The type's Type string drives the access check, the title lookup, the file path
 * and extension, and the file list page. Index entries are filled from the document's date through
 * InitIndexDBItem. For example, Type "ABC" gives base path "Dok_ABC" and extension "XABC".
 */
using PelbeRen.Dokument.Base;
using PelbeRen.Dokument.IndexDatenbank;
using PelbeRen.Dokument.XMLElement;
using PelbeRen.DocView;
using PelbeRen.Kunden.XMLElement;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Dokument.DocView
{
	// Doc: in Typ und Daten

	public class CDokumentBaseDoc : CStammdatenDocumentBase
	{
		public XmlElementDokumentDoc m_Daten;
		public CDocumentTyp m_DocumentTyp;

		public CDokumentBaseDoc(CDocumentTyp _DocumentTyp)
		{
			m_DocumentTyp = _DocumentTyp;
			// The data element comes from the type, so every document of one type shares one data
			// layout.
			m_Daten = _DocumentTyp.CreateDaten();
		}

		public static string GetExtension(string Type)
		{
			// Extension muss mit "X" anfangen - ist in der WebApp so hartcodiert ...
			return "X" + Type;
		}
		public static string GetBasePath(string Type)
		{
			return "Dok_" + Type;
		}
		protected override string GetDefaultDateiname()
		{
			return null;
		}

		public override bool HabeZugangsrecht()
		{
			return CZugangsrecht.Current.ZugangsInformation_Dokument.HabeZugangTyp(m_DocumentTyp.Type);
		}
		public override string GetProjektTitle()
		{
			// The title comes from the type registry without separators, not from m_DocumentTyp
			// itself; an unknown type gives "???".
			CDocumentTyp IndexDoc = CDocumentTypArray.GetArrayOhneTrenner().GetDocumentTyp(m_DocumentTyp.Type);

			if (IndexDoc != null)
			{
				return IndexDoc.SingularName;
			}
			return "???";
		}

		public override string GetProjektFilesBasePath()
		{
			return GetBasePath(m_DocumentTyp.Type);
		}
		public override string GetProjektFilesExtension()
		{
			return GetExtension(m_DocumentTyp.Type);
		}

		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			// The same single element is registered for both load and save, whatever bSave and
			// Version are.
			base.AddXmlElement(m_Daten);
		}

		public override PageBaseWithProgress CreatePageDateiliste()
		{
			return new PageDokumentDateiListe(m_DocumentTyp);
		}
		public override CView CreateView()
		{
			return new CDokumentBaseView(this);
		}

		/// <summary>
		/// Never returns null: with no customers an empty new customer element is returned, and
		/// otherwise the first entry.
		/// </summary>
		public XmlElementKunde GetKunden()
		{
			List<XmlElementKunde> List = m_Daten.m_XmlKunden.GetList();
			if (List.Count == 0)
			{
				return new XmlElementKunde();
			}
			return List[0];
		}

		public bool HabeNotizen()
		{
			return m_Daten.HabeNotizen();
		}
		public bool HabeSonstigeDateien()
		{
			return m_Daten.HabeSonstigeDateien();
		}

		public T_Datum GetDokDatum()
		{
			return m_Daten.GetDokDatum();
		}

		/// <summary>
		/// The base version copies only the document date; overrides can fill further fields of the
		/// entry.
		/// </summary>
		public virtual void InitIndexDBItem(XmlElementDokumentIndexDBItem Item)
		{
			Item.m_XmlDokDatum.Value = GetDokDatum();
		}
	}
}
