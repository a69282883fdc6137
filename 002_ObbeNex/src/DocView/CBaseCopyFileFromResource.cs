/*
 * Copies a resource stream into a file under the app-data root, optionally inside a subfolder, and
 * reopens that file for reading later. Read, an override of the base reader, copies the stream it
 * is given into the target file. GetStreamForRead opens the same file again. Both methods find the
 * folder through GetDir.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui.Graphics.Skia;
using Microsoft.Maui.Graphics;
using SkiaSharp;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Controls;
using ObbeNex.Base;

namespace ObbeNex.DocView
{
	public abstract class CBaseCopyFileFromResource : CBaseResourceStreamReader
	{
		MFFSDirectory m_RootDir;
		String m_DestName;
		String m_TempDir;

		/// <summary>
		/// This path is relative to the app-data root. For example, temp dir "Tmp" and name "a.pdf"
		/// give "Tmp/a.pdf". An empty temp dir gives "/a.pdf".
		/// </summary>
		public String m_RelAppDataFileName { get { return m_TempDir + "/" + m_DestName; } }
		public String m_FullFileName { get { return m_RootDir.FullName + m_TempDir + "/" + m_DestName; } }


		public CBaseCopyFileFromResource(String _TempDir, String _DestName)
		{
			m_RootDir = MFFSFileSystem.Current.AppData;
			m_DestName = _DestName;
			m_TempDir = _TempDir;
		}


		private MFFSDirectory GetDir()
        {
			// With an empty temp dir the file sits directly in the app-data root. Otherwise the
			// subfolder is created as needed.
			if (String.IsNullOrEmpty(m_TempDir))
				return m_RootDir;
			else
            {
				return m_RootDir.CreateSubdirectory(m_TempDir);
			}
		}

		public System.IO.Stream GetStreamForRead()
        {
			var aFile = GetDir().CreateFile(m_DestName);
			if (aFile != null)
			{
				return aFile.OpenRead();
			}
			return null;
        }

		protected override CSuccessResult Read(System.IO.Stream SrcStream)
		{
			
			try
			{ 
				MFFSFile aFile = GetDir().CreateFile(m_DestName);
				if (aFile != null)
				{
					using (System.IO.Stream aFileStream = aFile.OpenWrite())
					{
						if (aFileStream != null)
						{
							SrcStream.CopyTo(aFileStream);
							return CSuccessResult.OK();
						}
					}
				}
			}
			catch (Exception ex)
			{
				return CSuccessResult.Fehler("Fehler beim Kopieren der Datei: " + ex.Message);
			}
			// This is reached when CreateFile returns null or OpenWrite returns null. Exceptions
			// instead return an error that includes their message.
			return CSuccessResult.Fehler("Fehler beim Kopieren der Datei");
		}
	}
}
