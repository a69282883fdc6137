using ObbeNex;
using ObbeNex.AcrIOReplacement;
using ObbeNex.AssistentBase;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.XMLHelper;

namespace PelbeRen.Dokument.IndexDatenbank
{
	/// <summary>
	/// Index database of the documents of one kind: one entry per document file, holding values
	/// read from the document (e.g. its date) so that lists can show and search them without
	/// opening every file. It is stored as "&lt;GetNameIndexDB()&gt;.mfd" in the documents' own
	/// folder (the documents have another extension, so lists skip it). InitDatenbankNow brings it
	/// up to date with the files: new and changed files are opened and indexed, entries of
	/// deleted files dropped. A stored index of another version is rebuilt.
	/// The entries are kept sorted by name (case-insensitive) for the binary search in FindItem.
	/// </summary>
	public abstract class CIndexDatenbankBase<TItem, TDoc> : CDocument
		where TItem : CIndexDatenbankItemBase, new()
		where TDoc : CDocument
	{
		public static readonly string XMLName_IndexDB = "DB";
		const string ExtensionIndexDB = "mfd";

		/// <summary>
		/// Reads every entry through CreateIndexDBItem, so a stored entry gets the item type of
		/// the derived index database.
		/// </summary>
		class CIndexDBListe : XmlElementValueList_ComplexData<TItem>
		{
			CIndexDatenbankBase<TItem, TDoc> m_Parent;

			public CIndexDBListe(CIndexDatenbankBase<TItem, TDoc> _Parent)
				: base(XMLName_IndexDB, CIndexDatenbankItemBase.XMLName_IndexDBItem)
			{
				m_Parent = _Parent;
			}

			protected override TItem CreateNew()
			{
				return m_Parent.CreateIndexDBItem();
			}

			public void SetList(List<TItem> List)
			{
				m_List = List;
			}
		}

		class CCompare_Name : IComparer<TItem>
		{
			public int Compare(TItem x, TItem y)
			{
				return CCompare.CompareNoCase(x.m_XmlName.Value, y.m_XmlName.Value);
			}
		}
		static readonly CCompare_Name m_Compare_Name = new CCompare_Name();

		CIndexDBListe m_IndexDB;
		int m_CurrentVersionIndexDatenbank;
		TDoc m_VorlageDoc;

		protected CIndexDatenbankBase(int _CurrentVersionIndexDatenbank)
		{
			m_CurrentVersionIndexDatenbank = _CurrentVersionIndexDatenbank;
			m_CurrentVersionXmlForSave = _CurrentVersionIndexDatenbank;
			m_IndexDB = new CIndexDBListe(this);
		}

		protected abstract TDoc CreateDoc();
		protected abstract TItem CreateIndexDBItem();
		protected abstract string GetNameIndexDB();

		/// <summary>
		/// Fills the entry from the opened document; false leaves the document out of the index.
		/// </summary>
		protected abstract bool InitIndexEintragFrom(TItem Eintrag, TDoc Doc);

		/// <summary>
		/// A document of the indexed kind, created once; it gives folder and extension.
		/// </summary>
		TDoc GetVorlageDoc()
		{
			if (m_VorlageDoc == null)
			{
				m_VorlageDoc = CreateDoc();
			}
			return m_VorlageDoc;
		}

		public override string GetProjektTitle()
		{
			return GetNameIndexDB();
		}

		public override string GetProjektFilesBasePath()
		{
			return GetVorlageDoc().GetProjektFilesBasePath();
		}

		public override string GetProjektFilesExtension()
		{
			return ExtensionIndexDB;
		}

		public override CView CreateView()
		{
			return null;
		}

		protected override CAssistentMainPage_NewDocument CreateNewDocumentAssistent()
		{
			return null;
		}

		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			AddXmlElement(m_IndexDB);
		}

		/// <summary>
		/// An index written with another version is not used; InitDatenbankNow then builds it anew.
		/// </summary>
		public override CSuccessResult CheckCurrentVersionXmlFromFile()
		{
			if (m_CurrentVersionXmlFromFile != m_CurrentVersionIndexDatenbank)
			{
				return CSuccessResult.Fehler("IndexDB Version {0} statt {1}", m_CurrentVersionXmlFromFile, m_CurrentVersionIndexDatenbank);
			}
			return CSuccessResult.OK();
		}

		string GetDateinameIndexDB()
		{
			return GetNameIndexDB() + "." + ExtensionIndexDB;
		}

		/// <summary>
		/// The key of a document file: its name without extension.
		/// </summary>
		static string GetIndexName(string Dateiname)
		{
			return CFileHelper.GetFilenameWithoutExtension(Dateiname);
		}

		/// <summary>
		/// The entry of a document file (name with or without its extension), or null. Index is
		/// the position in the sorted list, or the bitwise complement of the position where the
		/// entry would be inserted.
		/// </summary>
		public TItem FindItem(string Dateiname, out int Index)
		{
			TItem Muster = new TItem();
			Muster.m_XmlName.Value = GetIndexName(Dateiname);
			lock (m_IndexDB)
			{
				List<TItem> List = m_IndexDB.GetList();
				Index = List.BinarySearch(Muster, m_Compare_Name);
				if (Index >= 0)
				{
					return List[Index];
				}
			}
			return null;
		}

		/// <summary>
		/// Loads the stored index and brings it up to date with the document files; saves it
		/// when something changed. Progress shows the files as they are checked. When cancelled,
		/// the index keeps the state it was loaded with and is not saved.
		/// </summary>
		public void InitDatenbankNow(ISetProgressInterface Progress, CancellationTokenSource CancelTokenSource = null)
		{
			lock (m_IndexDB)
			{
				bool bModified = false;
				string Dateiname = GetDateinameIndexDB();
				if (FileExists(Dateiname))
				{
					if (!CSuccessResult.Success(OnOpenDocumentNow(Dateiname)))
					{
						m_IndexDB.GetList().Clear();
						bModified = true;
					}
				}
				else
				{
					m_IndexDB.GetList().Clear();
					bModified = true;
				}

				TDoc Vorlage = GetVorlageDoc();
				string Extension = Vorlage.GetProjektFilesExtension();
				List<MFFSFile> Dateien = new List<MFFSFile>();
				foreach (MFFSFile Datei in CPathHelper.GetFilesNow(Vorlage.GetDocumentFolder()))
				{
					if (CFileHelper.GetExtension(Datei.Name).Equals(Extension))
					{
						Dateien.Add(Datei);
					}
				}

				List<TItem> Alt = m_IndexDB.GetList();
				List<TItem> Neu = new List<TItem>();
				int iAltUebernommen = 0;
				for (int i = 0; i < Dateien.Count; i++)
				{
					if (CancelTokenSource != null && CancelTokenSource.IsCancellationRequested)
					{
						return;
					}
					MFFSFile Datei = Dateien[i];
					Progress?.SetProgress(i, Dateien.Count, string.Format("Index {0} {1}/{2}", GetNameIndexDB(), i + 1, Dateien.Count));

					DateTime DateiZeit = Datei.LastWriteTime;
					int iFind;
					TItem Eintrag = FindItem(Datei.Name, out iFind);
					if (Eintrag != null && Eintrag.IstAktuell(DateiZeit))
					{
						Neu.Add(Eintrag);
						iAltUebernommen++;
						continue;
					}

					bModified = true;
					TDoc Doc = CreateDoc();
					if (!CSuccessResult.Success(Doc.OnOpenDocumentNow(Datei.Name)))
					{
						continue;
					}
					Eintrag = CreateIndexDBItem();
					Eintrag.m_XmlName.Value = GetIndexName(Datei.Name);
					Eintrag.m_XmlDateiZeit.Value = DateiZeit;
					if (InitIndexEintragFrom(Eintrag, Doc))
					{
						Neu.Add(Eintrag);
					}
				}
				// Entries of files that no longer exist are not taken over.
				if (iAltUebernommen != Alt.Count)
				{
					bModified = true;
				}

				Neu.Sort(m_Compare_Name);
				m_IndexDB.SetList(Neu);

				if (bModified)
				{
					CSuccessResult sr = OnSaveDocumentNow(Dateiname);
					if (!CSuccessResult.Success(sr))
					{
						CObject.TraceDebug(CSuccessResult.GetFehlermeldung(sr));
					}
				}
			}
		}
	}
}
