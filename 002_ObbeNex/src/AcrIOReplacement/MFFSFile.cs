using ObbeNex.Base;

namespace ObbeNex.AcrIOReplacement
{
	/// <summary>
	/// Wrapper around FileInfo, the file counterpart of MFFSDirectory. Exists, Length and the times
	/// are read from disk on each access, so they show writes made through the streams handed out.
	/// Delete and CopyTo swallow errors (CopyTo then returns null); opening streams and MoveTo throw.
	/// </summary>
	public class MFFSFile : MFFSFileSystemInfo
	{
		private FileInfo m_FileInfo;

		public MFFSFile(string _FullPath)
		{
			m_FileInfo = new FileInfo(_FullPath);
		}
		public MFFSFile(FileInfo _FileInfo)
		{
			m_FileInfo = _FileInfo;
		}

		public string Name { get { return m_FileInfo.Name; } }
		public string FullName { get { return m_FileInfo.FullName; } }
		public string Extension { get { return m_FileInfo.Extension; } }
		public bool Exists { get { Refresh(); return m_FileInfo.Exists; } }
		public long Length { get { Refresh(); return m_FileInfo.Length; } }

		public MFFSDirectory Directory { get { return new MFFSDirectory(m_FileInfo.Directory); } }

		/// <summary>
		/// As in MFFSDirectory, these properties return UTC times despite their names.
		/// </summary>
		public DateTime LastAccessTime { get { Refresh(); return m_FileInfo.LastAccessTimeUtc; } }
		public DateTime LastWriteTime { get { Refresh(); return m_FileInfo.LastWriteTimeUtc; } }
		public DateTime CreationTime { get { Refresh(); return m_FileInfo.CreationTimeUtc; } }

		public void Refresh()
		{
			m_FileInfo.Refresh();
		}

		public void Delete()
		{
			try
			{
				m_FileInfo.Delete();
			}
			catch (System.Exception execption)
			{
				CObject.TraceDebug(execption.Message);
			}
			Refresh();
		}
		public void DeleteIfExists()
		{
			if (Exists)
			{
				Delete();
			}
		}

		public Stream OpenRead()
		{
			return m_FileInfo.OpenRead();
		}
		/// <summary>
		/// Creates the file or empties an existing one, so the file holds only what is written now.
		/// </summary>
		public Stream OpenWrite()
		{
			return m_FileInfo.Open(FileMode.Create, FileAccess.Write);
		}
		public Stream Create()
		{
			return m_FileInfo.Create();
		}
		public Stream Open(FileMode Mode, FileAccess Access)
		{
			return m_FileInfo.Open(Mode, Access);
		}
		public StreamReader OpenText()
		{
			return m_FileInfo.OpenText();
		}

		/// <summary>
		/// After the move this object stands for the new path. The target must not exist.
		/// </summary>
		public void MoveTo(string NewFullName)
		{
			m_FileInfo.MoveTo(NewFullName);
		}

		/// <summary>
		/// Returns the copy, or null if copying failed (e.g. the target exists already).
		/// </summary>
		public MFFSFile CopyTo(string DestFullName)
		{
			try
			{
				return new MFFSFile(m_FileInfo.CopyTo(DestFullName));
			}
			catch (System.Exception execption)
			{
				CObject.TraceDebug(execption.Message);
			}
			return null;
		}
	}
}
