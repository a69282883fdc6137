using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PlattformSpecific.Download
{
	/// <summary>
	/// Body of a POST request to the server: named text fields in the order added, plus optional
	/// binary streams. Without streams the body is the form query (getQuery); with streams it is
	/// sent in the MF data format (SendMFDataFormat).
	/// </summary>
	public class CHttpPostDataEntityArray_PlattformSpecific
	{
		/// <summary>
		/// First value of an MF data format body (the same marker the server's bulk files use).
		/// </summary>
		public const Int32 m_nMagicMFDataFormat = 1133076883;

		private class CBinaryStream
		{
			public string m_Name;
			public long m_Length;
			public Stream m_Data;
		}

		private readonly List<KeyValuePair<string, string>> m_PostData = new List<KeyValuePair<string, string>>();
		private readonly List<CBinaryStream> m_BinaryStreams = new List<CBinaryStream>();

		public CHttpPostDataEntityArray_PlattformSpecific()
		{
		}

		/// <summary>
		/// A field may be added more than once; null is sent as an empty value.
		/// </summary>
		public void AddPostData(string _name, string _value)
		{
			m_PostData.Add(new KeyValuePair<string, string>(_name ?? "", _value ?? ""));
		}

		/// <summary>
		/// Takes over the stream: exactly Length bytes of it are sent, and it is disposed after
		/// sending.
		/// </summary>
		public void AddBinaryStream(string _name, long _Length, Stream _Data)
		{
			m_BinaryStreams.Add(new CBinaryStream() { m_Name = _name ?? "", m_Length = _Length, m_Data = _Data });
		}

		/// <summary>
		/// True as soon as one binary stream was added.
		/// </summary>
		public bool IsSendMFDataFormat()
		{
			return m_BinaryStreams.Count > 0;
		}

		/// <summary>
		/// Form body "name=value&amp;name=value" in the order added, names and values
		/// percent-encoded as UTF-8, e.g. "cmd=XamServerDate&amp;user=M%C3%BCller".
		/// </summary>
		public string getQuery()
		{
			StringBuilder sb = new StringBuilder();
			foreach (var Item in m_PostData)
			{
				if (sb.Length > 0)
					sb.Append('&');
				sb.Append(Uri.EscapeDataString(Item.Key));
				sb.Append('=');
				sb.Append(Uri.EscapeDataString(Item.Value));
			}
			return sb.ToString();
		}

		/// <summary>
		/// MF data format, little endian: Int32 magic, Int32 field count, per field Int32 length +
		/// UTF-8 name and Int32 length + UTF-8 value; then Int32 stream count, per stream Int32
		/// length + UTF-8 name, Int64 length and the bytes. Stream n is the n-th AddBinaryStream
		/// (the ":n:" placeholders of the fields refer to it). A stream shorter than its declared
		/// length fails the request.
		/// </summary>
		public void SendMFDataFormat(Stream requestStream)
		{
			try
			{
				using (BinaryWriter Writer = new BinaryWriter(requestStream, new UTF8Encoding(false), true))
				{
					Writer.Write(m_nMagicMFDataFormat);
					Writer.Write((Int32)m_PostData.Count);
					foreach (var Item in m_PostData)
					{
						WriteString(Writer, Item.Key);
						WriteString(Writer, Item.Value);
					}
					Writer.Write((Int32)m_BinaryStreams.Count);
					foreach (CBinaryStream Bin in m_BinaryStreams)
					{
						WriteString(Writer, Bin.m_Name);
						Writer.Write((Int64)Bin.m_Length);
						Writer.Flush();
						CopyBytes(Bin.m_Data, requestStream, Bin.m_Length);
					}
					Writer.Flush();
				}
			}
			finally
			{
				foreach (CBinaryStream Bin in m_BinaryStreams)
				{
					Bin.m_Data?.Dispose();
				}
			}
		}

		private static void WriteString(BinaryWriter Writer, string Text)
		{
			byte[] Bytes = Encoding.UTF8.GetBytes(Text ?? "");
			Writer.Write((Int32)Bytes.Length);
			Writer.Write(Bytes);
		}

		private static void CopyBytes(Stream Src, Stream Dest, long Length)
		{
			byte[] Buffer = new byte[81920];
			long Rest = Length;
			while (Rest > 0)
			{
				int nRead = Src.Read(Buffer, 0, (int)Math.Min(Buffer.Length, Rest));
				if (nRead <= 0)
					throw new EndOfStreamException("Die Datei ist kürzer als angegeben.");
				Dest.Write(Buffer, 0, nRead);
				Rest -= nRead;
			}
		}
	}
}
