/*
 * Writes trace lines to Trace.txt in the app-data folder when a persisted on/off setting is
 * enabled. CTraceFileProperties loads that setting on first access from the "TraceFile"
 * properties, and its integer key defaults to 0, so tracing starts disabled. CTraceFileBase holds
 * the file logic: each public operation first checks UseTraceFile, then works inside a lock on the
 * instance, where I/O exceptions are caught and dropped. Before each append, an oversized file is
 * cut back to its last lines.
 */
using System;
using System.IO;
using System.Text;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Data;

namespace ObbeNex
{
	public class CTraceFileProperties:CAppProperties
	{
		public CAppPropertyInteger m_PropUseTraceFile;

		private CTraceFileProperties()
			:base("TraceFile")
		{
			m_PropUseTraceFile = new CAppPropertyInteger(this, "U", 0);
		}

		/// <summary>
		/// Lazy runs CreateCurrent once, so the setting is read from storage only on first use.
		/// </summary>
		static Lazy<CTraceFileProperties> _Current = new Lazy<CTraceFileProperties>(CreateCurrent);
		public static CTraceFileProperties Current
		{
			get { return _Current.Value; }
		}

		static CTraceFileProperties CreateCurrent()
		{
			CTraceFileProperties props = new CTraceFileProperties();
			props.LoadNow();
			return props;
		}
	}
	
	public abstract class CTraceFileBase
	{
		public string TraceDateiname;

		MFFSDirectory m_Folder;

		protected abstract bool GetUseTraceFile();
		protected abstract void SetUseTraceFile(bool value);
		public bool UseTraceFile
		{
			get { return GetUseTraceFile(); }
			set { SetUseTraceFile(value); }
		}

		/// <summary>
		/// MaxTraceLength is the threshold that triggers trimming; it is compared both with the
		/// file's Length and with the length of the decoded text. KeepLast is the number of
		/// trailing characters kept.
		/// </summary>
		private int MaxTraceLength = 64*1024; 
		private int KeepLast = 1024;

		protected CTraceFileBase(string _TraceDateiname)
		{
			TraceDateiname = _TraceDateiname;
			m_Folder = MFFSFileSystem.Current.AppData;
		}

		public MFFSFile GetTracefile()
		{
			MFFSFile TraceFile = m_Folder.CreateFile(TraceDateiname);
			return TraceFile;
		}

		/// <summary>
		/// Appends v and a newline character. If the file has grown past MaxTraceLength and its
		/// text is longer than that many characters, the file is first cut to its last KeepLast
		/// characters: a 70000-character text keeps its final 1024 characters, minus everything up
		/// to the first newline, so the file then starts at the beginning of a line.
		/// </summary>
		public void WriteLine(string v)
		{
			if (!this.UseTraceFile)
			{
				return;
			}
			lock (this)
			{
				try
				{
					var TraceFile = GetTracefile();
                    if (TraceFile.Exists && TraceFile.Length > MaxTraceLength)
                    {
                        // alten Inhalt lesen
                        var old = ReadContent_NoLock();

                        // When only the file length passes the limit and the text does not,
                        // nothing is trimmed and the line is just appended.
                        if (old.Length > MaxTraceLength)
                        {
                            // von hinten die letzten KeepLast Zeichen halten
                            var contentToKeep = old.Substring(Math.Max(0, old.Length - KeepLast));

                            // zum letzten Zeileanfang rücken
                            int nl = contentToKeep.IndexOf('\n');
                            // A kept tail with no newline is kept whole.
                            if (nl >= 0)
                            {
                                contentToKeep = contentToKeep.Substring(nl + 1);
                            }

                            // File neu schreiben (Truncate)
                            using (Stream write = TraceFile.Open(FileMode.Truncate, FileAccess.Write))
                            {
                                // The rewrite and the append both use UTF-16 (UnicodeEncoding), so
                                // the file keeps a single encoding.
                                using (var sw = new StreamWriter(write, new UnicodeEncoding()))
                                {
                                    sw.Write(contentToKeep);
                                    sw.Flush();
                                }
                            }
                        }
                    }
                    using (Stream write = TraceFile.Open(FileMode.Append, FileAccess.Write))
					{
                        using (var sw = new StreamWriter(write, new UnicodeEncoding()))
                        {
                            sw.Write(v);
                            sw.Write("\n");
                            sw.Flush();
                        }
					}
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// The empty using block only opens and closes the stream; opening with Truncate empties
		/// the file, and any failure is caught.
		/// </summary>
		public void Reset()
		{
			if (!this.UseTraceFile)
			{
				return;
			}
			lock (this)
			{
				try
				{
					using (Stream write = GetTracefile().Open(FileMode.Truncate, FileAccess.Write))
					{
					}
				}
				catch (Exception)
				{
				}
			}
		}

        /// <summary>
        /// Takes no lock, so the caller must hold it, as WriteLine and ReadContent do; any failure,
        /// including a missing file, yields an empty string.
        /// </summary>
        string ReadContent_NoLock()
        {
            try
            {
                using (StreamReader sr = GetTracefile().OpenText())
                {
                    return sr.ReadToEnd();
                }
            }
            catch (Exception)
            {
            }
            return "";
        }

        public string ReadContent()
		{
			if (!this.UseTraceFile)
			{
				return "";
			}
			lock (this)
			{
				return ReadContent_NoLock();
			}
		}
	}

    public class CTraceFile:CTraceFileBase
    {
        protected override bool GetUseTraceFile()
        {
            return CTraceFileProperties.Current.m_PropUseTraceFile.m_Value != 0;
        }
        /// <summary>
        /// Stores 1 or 0 in the shared properties and starts saving them at once.
        /// </summary>
        protected override void SetUseTraceFile(bool value)
        {
            CTraceFileProperties.Current.m_PropUseTraceFile.m_Value = value ? 1 : 0;
            CTraceFileProperties.Current.SaveAsync();
        }
        /// <summary>
        /// Created on the first access to Current; the private constructor makes Current the only
        /// way to get an instance.
        /// </summary>
        static CTraceFile _Current = null;
        public static CTraceFile Current
        {
            get
            {
                if (_Current == null)
                {
                    _Current = new CTraceFile();
                }
                return _Current;
            }
        }

        CTraceFile()
            : base("Trace.txt")
        {
        }
    }
}
