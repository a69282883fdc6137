/*
 * An index of documents kept as a list sorted case-insensitively by document name and stored as a
 * document of its own. Find and UpdateItem locate entries by binary search on that order.
 * UpdateItem adds new names at their sorted place, or copies a changed date into the existing
 * entry, and sets m_bModified. SaveIfModified_CanBlock writes the index only when that flag is
 * set.
 */
using ObbeNex;
using ObbeNex.DocView;
using System.Collections.Generic;
using ObbeNex.XMLHelper;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using PelbeRen.Dokument.DocView;

namespace PelbeRen.Dokument.IndexDatenbank
{
	class CIndexDatenbank: CSimpleOnlyDataDocument
	{
		/// <summary>
		/// Binary search here only works while the list stays sorted by name, ignoring case; new
		/// entries are inserted at the position the search returns.
		/// </summary>
		XmlElementValueList_ComplexData<XmlElementIndexDBItem> m_IndexDB = new XmlElementValueList_ComplexData<XmlElementIndexDBItem>("DB", "");
		
		bool m_bModified = false;

		public CIndexDatenbank(CDokumentBaseDoc Doc) : base("mfd", Doc.GetProjektFilesBasePath(), "IndexDB")
		{

		}

		public override string GetProjektTitle()
		{
			return "IndexDB";
		}

		// vom CDocument abzuleiten
		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			AddXmlElement(m_IndexDB);
		}

		class CCompare_DokName : IComparer<XmlElementIndexDBItem>
		{
			public int Compare(XmlElementIndexDBItem x, XmlElementIndexDBItem y)
			{
				return CCompare.CompareNoCase(x.m_XmlDokName.Value, y.m_XmlDokName.Value);
			}
		}

		static CCompare_DokName _Compare_DokName;
		/// <summary>
		/// One shared comparer instance, created on first use.
		/// </summary>
		static CCompare_DokName m_Compare_DokName
		{
			get
			{
				if (_Compare_DokName == null)
				{
					_Compare_DokName = new CCompare_DokName();
				}
				return _Compare_DokName;
			}
		}

		public static string GetNameFromFile(MFFSFile file)
		{
			// The index name of a file is its file name without extension.
			return CFileHelper.GetFilenameWithoutExtension(file.Name);
		}

		public XmlElementIndexDBItem Find(string DokName)
		{
			XmlElementIndexDBItem FindItem = new XmlElementIndexDBItem();
			FindItem.m_XmlDokName.Value = DokName;

			List<XmlElementIndexDBItem> List = m_IndexDB.GetList();
			// A negative result means no entry has that name, and Find then returns null.
			int n = List.BinarySearch(FindItem, m_Compare_DokName);
			if (n >= 0)
			{
				return List[n];
			}
			return null;
		}

		private XmlElementIndexDBItem GetOldOrAddNew(XmlElementIndexDBItem NewItem, out bool bAdded)
		{
			List<XmlElementIndexDBItem> List = m_IndexDB.GetList();
			int n = List.BinarySearch(NewItem, m_Compare_DokName);
			bAdded = (n < 0);
			if (bAdded)
			{
				// The complement of a negative search result is the insertion index. With names
				// "A" and "C", searching "B" returns -2, so ~(-2) = 1 and "B" goes between them.
				n = ~n;
				List.Insert(n, NewItem);
			}
			return List[n];
		}
		public void UpdateItem(XmlElementIndexDBItem Item)
		{
			bool bAdded;
			XmlElementIndexDBItem OldItem = GetOldOrAddNew(Item, out bAdded);
			if (bAdded)
			{
				m_bModified = true;
			}
			else
			{
				// The names already match, so only the date can differ; an unchanged date leaves
				// the index unmodified.
				if (CCompare.SafeCompareDatum(OldItem.m_XmlDokDatum.Value, Item.m_XmlDokDatum.Value) != 0)
				{
					OldItem.m_XmlDokDatum.Value = Item.m_XmlDokDatum.Value;
					m_bModified = true;
				}
			}
		}

		public void SaveIfModified_CanBlock()
		{
			if (m_bModified)
			{
				OnSaveDocumentNow();
			}
		}
	}
}
