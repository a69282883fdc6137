using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Controls;

namespace PlattformSpecific.GalleryAccess
{
	/// <summary>
	/// Folder of the gallery: its pictures, sorted newest first, and its subfolders. Pictures with
	/// an empty name or no date are repaired when added and counted, so the view can report it.
	/// </summary>
	public class CGalleryDirectoryItemBase : CGalleryItemPictDirBase
	{
		private static readonly string[] m_MonatsNamen =
		{
			"Januar", "Februar", "März", "April", "Mai", "Juni",
			"Juli", "August", "September", "Oktober", "November", "Dezember"
		};

		/// <summary>
		/// Date given to pictures without a date.
		/// </summary>
		public static readonly DateTime m_ReparaturDatum = new DateTime(1990, 1, 1);

		public const string m_ReparaturName = "Unbekannt";

		private List<CGalleryPictureItemBase> m_SubPictureArraySorted = new List<CGalleryPictureItemBase>();
		private List<CGalleryDirectoryItemBase> m_SubDirArray = new List<CGalleryDirectoryItemBase>();
		private CGalleryErrorItem m_ErrorItem = null;

		private int m_nAddFailed_RepairDurchName = 0;
		private int m_nAddFailed_RepairDurchDatum = 0;
		private int m_nAddFailed_RepairUnmoeglich = 0;

		public CGalleryDirectoryItemBase(string _Title)
		{
			m_Name = _Title ?? "";
		}

		#region Aufbau

		/// <summary>
		/// Inserts the picture in date order (newest first, then by name). An empty name becomes
		/// "Unbekannt", a missing date 1.1.1990; a picture that cannot be read is left out.
		/// </summary>
		public void Add(CGalleryPictureItemBase Item)
		{
			if (Item == null)
			{
				m_nAddFailed_RepairUnmoeglich++;
				return;
			}
			try
			{
				if (string.IsNullOrEmpty(Item.GetNameShort()))
				{
					Item.SetNewNameShort(m_ReparaturName);
					if (string.IsNullOrEmpty(Item.GetNameShort()))
					{
						m_nAddFailed_RepairUnmoeglich++;
						return;
					}
					m_nAddFailed_RepairDurchName++;
				}
				if (Item.m_Date == DateTime.MinValue)
				{
					Item.m_Date = m_ReparaturDatum;
					m_nAddFailed_RepairDurchDatum++;
				}
				InsertSorted(Item);
			}
			catch (Exception)
			{
				m_nAddFailed_RepairUnmoeglich++;
			}
		}

		/// <summary>
		/// Appends a subfolder (e.g. an album of the gallery or an extra folder of the app).
		/// </summary>
		public void AddSubDir(CGalleryDirectoryItemBase SubDir)
		{
			if (SubDir != null)
				m_SubDirArray.Add(SubDir);
		}

		/// <summary>
		/// Marks the folder as failed; the error text is shown instead of its content.
		/// </summary>
		public void SetFehler(string Fehlertext)
		{
			m_ErrorItem = new CGalleryErrorItem(Fehlertext);
		}

		private static int ComparePictures(CGalleryPictureItemBase a, CGalleryPictureItemBase b)
		{
			int Res = b.m_Date.CompareTo(a.m_Date);
			if (Res != 0)
				return Res;
			return string.Compare(a.GetNameShort(), b.GetNameShort(), StringComparison.OrdinalIgnoreCase);
		}

		private void InsertSorted(CGalleryPictureItemBase Item)
		{
			int Index = m_SubPictureArraySorted.Count;
			// Behind all pictures that sort before it or equal, so equal pictures keep their order.
			while (Index > 0 && ComparePictures(m_SubPictureArraySorted[Index - 1], Item) > 0)
				Index--;
			m_SubPictureArraySorted.Insert(Index, Item);
		}
		#endregion

		#region Abfragen

		public int CountSubPictureArraySortedAddFailed_RepairDurchName()
		{
			return m_nAddFailed_RepairDurchName;
		}

		public int CountSubPictureArraySortedAddFailed_RepairDurchDatum()
		{
			return m_nAddFailed_RepairDurchDatum;
		}

		public int CountSubPictureArraySortedAddFailed_RepairUnmoeglich()
		{
			return m_nAddFailed_RepairUnmoeglich;
		}

		/// <summary>
		/// Adds this folder's own pictures (sorted) and subfolders to the lists; returns the
		/// folder's error, or null.
		/// </summary>
		public CGalleryErrorItem Append(List<CGalleryPictureItemBase> PictureItemArray, List<CGalleryDirectoryItemBase> DirectoryItemArray)
		{
			PictureItemArray?.AddRange(m_SubPictureArraySorted);
			DirectoryItemArray?.AddRange(m_SubDirArray);
			return m_ErrorItem;
		}

		/// <summary>
		/// True when the folder or one of its subfolders holds a picture or an error.
		/// </summary>
		public bool HasItems()
		{
			if (m_SubPictureArraySorted.Count > 0 || m_ErrorItem != null)
				return true;
			foreach (CGalleryDirectoryItemBase SubDir in m_SubDirArray)
			{
				if (SubDir.HasItems())
					return true;
			}
			return false;
		}

		public override FontAttributes GetFontAttribute_TextLine()
		{
			return FontAttributes.Bold;
		}

		/// <summary>
		/// A folder shows the thumbnail of its newest picture, or of its first subfolder with one.
		/// </summary>
		protected override byte[] GetThumbnailData()
		{
			if (m_SubPictureArraySorted.Count > 0)
				return m_SubPictureArraySorted[0].GetThumbnailDataCache();
			foreach (CGalleryDirectoryItemBase SubDir in m_SubDirArray)
			{
				if (SubDir.HasItems())
					return SubDir.GetThumbnailDataCache();
			}
			return null;
		}
		#endregion

		#region Umbau

		/// <summary>
		/// Splits every folder with more than MaxAnzahl pictures into subfolders per year, and a
		/// year with more than MaxAnzahl pictures into subfolders per month ("März 2024"). Only
		/// pictures from more than one year (month) are split.
		/// </summary>
		public void CreateSubDirJahrMonatBeiBedarf(int MaxAnzahl)
		{
			foreach (CGalleryDirectoryItemBase SubDir in m_SubDirArray.ToList())
			{
				SubDir.CreateSubDirJahrMonatBeiBedarf(MaxAnzahl);
			}
			if (m_SubPictureArraySorted.Count <= MaxAnzahl)
				return;

			var Jahre = m_SubPictureArraySorted.GroupBy(p => p.m_Date.Year).ToList();
			if (Jahre.Count > 1)
			{
				foreach (var Jahr in Jahre)
				{
					CGalleryDirectoryItemBase JahrDir = new CGalleryDirectoryItemBase(Jahr.Key.ToString());
					JahrDir.m_SubPictureArraySorted.AddRange(Jahr);
					JahrDir.CreateSubDirJahrMonatBeiBedarf(MaxAnzahl);
					m_SubDirArray.Add(JahrDir);
				}
				m_SubPictureArraySorted.Clear();
				return;
			}

			var Monate = m_SubPictureArraySorted.GroupBy(p => p.m_Date.Month).ToList();
			if (Monate.Count > 1)
			{
				foreach (var Monat in Monate)
				{
					CGalleryPictureItemBase Erstes = Monat.First();
					CGalleryDirectoryItemBase MonatDir = new CGalleryDirectoryItemBase(string.Format("{0} {1}", m_MonatsNamen[Monat.Key - 1], Erstes.m_Date.Year));
					MonatDir.m_SubPictureArraySorted.AddRange(Monat);
					m_SubDirArray.Add(MonatDir);
				}
				m_SubPictureArraySorted.Clear();
			}
		}

		/// <summary>
		/// A folder that holds no picture and only one subfolder with content is replaced by that
		/// subfolder; this folder itself takes over the content of such a lone subfolder and
		/// keeps its name.
		/// </summary>
		public void AlleinstehendeUnterverzeichnisseVereinfachen()
		{
			foreach (CGalleryDirectoryItemBase SubDir in m_SubDirArray)
			{
				SubDir.AlleinstehendeUnterverzeichnisseVereinfachen();
			}
			for (int i = 0; i < m_SubDirArray.Count; i++)
			{
				CGalleryDirectoryItemBase Alleinstehend;
				while ((Alleinstehend = m_SubDirArray[i].GetAlleinstehendesUnterverzeichnis()) != null)
				{
					m_SubDirArray[i] = Alleinstehend;
				}
			}
			CGalleryDirectoryItemBase Eigenes;
			while ((Eigenes = GetAlleinstehendesUnterverzeichnis()) != null)
			{
				m_SubPictureArraySorted = Eigenes.m_SubPictureArraySorted;
				m_SubDirArray = Eigenes.m_SubDirArray;
				m_ErrorItem = Eigenes.m_ErrorItem;
				m_nAddFailed_RepairDurchName += Eigenes.m_nAddFailed_RepairDurchName;
				m_nAddFailed_RepairDurchDatum += Eigenes.m_nAddFailed_RepairDurchDatum;
				m_nAddFailed_RepairUnmoeglich += Eigenes.m_nAddFailed_RepairUnmoeglich;
				ResetCache();
			}
		}

		/// <summary>
		/// The only subfolder with content when this folder has no pictures and no error of its
		/// own; otherwise null.
		/// </summary>
		private CGalleryDirectoryItemBase GetAlleinstehendesUnterverzeichnis()
		{
			if (m_SubPictureArraySorted.Count > 0 || m_ErrorItem != null)
				return null;
			List<CGalleryDirectoryItemBase> MitInhalt = m_SubDirArray.Where(d => d.HasItems()).ToList();
			if (MitInhalt.Count != 1)
				return null;
			return MitInhalt[0];
		}
		#endregion
	}
}
