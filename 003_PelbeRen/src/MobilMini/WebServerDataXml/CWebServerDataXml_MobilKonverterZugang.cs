/*
 * Builds the XML element tree for the "Zugang" data of a web server request from a CKonfiguration.
 * Each configuration item, followed by its sub-items, is grouped into a section element by its
 * m_Section name, compared without case. Sections appear in the order they are first met, and each
 * wraps one entry element per item; each entry hands reading and writing to the item itself. The
 * outer class adds its single data element to the root after the base root components.
 * InitWebServerZugangsdaten is passed on through the data element to the configuration.
 */
using PelbeRen.MobilMini.Konfiguration;
using PelbeRen.ZeitmgmtStdZettel.WebServerDataXml;
using ObbeNex.Base;
using ObbeNex.Download;
using ObbeNex.XMLHelper;
using System.Collections.Generic;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.MobilMini.WebServerDataXml
{
	public class CWebServerDataXml_MobilKonverterZugang : CWebServerDataXml
	{
		public class CWebServerDataXml_MobilKonverterZugangData : XmlElementComplexData
		{
			public CWebServerDataXml_MobilKonverterZugangData() : base("Zugang")
			{
			}
			/// <summary>
			/// Owned by this data element and created with it; UpdateComponentsForLoadOrSave groups
			/// whatever its m_ArrayList holds at the time of the call.
			/// </summary>
			CKonfiguration m_Konfiguration = new CKonfiguration();
			protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
			{
				UpdateComponents(bSave, Version, m_Konfiguration.m_ArrayList);
			}

			/// <summary>
			/// The grouping is rebuilt on every call. Example: item A in section "S1" with sub-item
			/// B in section "s1", then item C in "S2", gives section S1 holding [A, B] and section
			/// S2 holding [C].
			/// </summary>
			void UpdateComponents(bool bSave, int Version, CKonfigurationArray Array)
			{
				var List = new XmlElementSectionMainArray();
				foreach (var item in Array)
				{
					List.AddItem(item);
					//plus Subitems
					foreach (var subItem in item.m_SubItemArray)
					{
						List.AddItem(subItem);
					}
				}
				foreach (var item in List)
				{
					AddXmlElement(item);
				}
			}
			internal void InitWebServerZugangsdaten()
			{
				m_Konfiguration.InitWebServerZugangsdaten();
			}
		}

		public CWebServerDataXml_MobilKonverterZugang(CDownloadTask _DownloadTask) : base(_DownloadTask)
		{
		}
		CWebServerDataXml_MobilKonverterZugangData m_Data = new CWebServerDataXml_MobilKonverterZugangData();
		public override void UpdateRootComponents(XmlElementRoot Root, bool bSave, int Version)
		{
			base.UpdateRootComponents(Root, bSave, Version);

			Root.AddXmlElement(m_Data);
		}

		internal void InitWebServerZugangsdaten()
		{
			m_Data.InitWebServerZugangsdaten();
		}

		class XmlElementSectionEntry : XmlElementDataBase
		{
			private CKonfigurationBase m_KonfigurationBase;
			/// <summary>
			/// The element is named by the item's m_Entry, and loading and saving go straight to
			/// the item's own ReadFrom and WriteTo.
			/// </summary>
			public XmlElementSectionEntry(CKonfigurationBase _KonfigurationBase) : base(_KonfigurationBase.m_Entry)
			{
				m_KonfigurationBase = _KonfigurationBase;
			}
			public override CSuccessResult ReadFrom(int MainVersion, System.Xml.Linq.XElement Parent)
			{
				return m_KonfigurationBase.ReadFrom(MainVersion, Parent);
			}
			public override CSuccessResult WriteTo(int MainVersion, System.Xml.Linq.XElement Parent, bool bWriteAll)
			{
				return m_KonfigurationBase.WriteTo(MainVersion, Parent, bWriteAll);
			}
		}

		internal class XmlElementSectionMain : XmlElementComplexData
		{
			List<XmlElementSectionEntry> m_Array = new List<XmlElementSectionEntry>();
			/// <summary>
			/// The section element takes its name from the m_Section of the first item that created
			/// it; that item is added separately through Add.
			/// </summary>
			internal XmlElementSectionMain(CKonfigurationBase _KonfigurationBase) : base(_KonfigurationBase.m_Section)
			{
			}

			internal void Add(CKonfigurationBase _KonfigurationBase)
			{
				m_Array.Add(new XmlElementSectionEntry(_KonfigurationBase));
			}

			protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
			{
				foreach (var item in m_Array)
				{
					AddXmlElement(item);
				}
			}
		}
		internal class XmlElementSectionMainArray : List<XmlElementSectionMain>
		{
			/// <summary>
			/// Linear search without case; returns the first section with a matching name, or null
			/// if there is none.
			/// </summary>
			XmlElementSectionMain Find(string sect)
			{
				foreach (var item in this)
				{
					if (CCompare.CompareNoCase(item.m_XmlElementName, sect) == 0)
					{
						return item;
					}
				}
				return null;
			}
			internal void AddItem(CKonfigurationBase KonfigurationBase)
			{
				var Section = Find(KonfigurationBase.m_Section);
				if (Section == null)
				{
					// Creates a new section only when no existing section matches, so items with
					// section names that differ only in case share one element.
					Section = new XmlElementSectionMain(KonfigurationBase);
					Add(Section);
				}
				Section.Add(KonfigurationBase);
			}
		}
	}
}
