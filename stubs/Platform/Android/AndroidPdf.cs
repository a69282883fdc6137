// Stand-in for Android's PDF rendering: Android.OS.ParcelFileDescriptor (a file opened read-only),
// Android.Graphics.Pdf.PdfRenderer with its Page, PdfRenderPageMode, the Rect/Matrix parameter
// types of Page.Render, and Java.IO.File. PlattformSpecific.Android.PDF.CPDF_Android renders PDF
// pages with these. The page count and page sizes are read from the PDF file; no PDF renderer is
// rebuilt here: Render fills the bitmap white.
using System.Text;
using System.Text.RegularExpressions;

namespace Java.IO
{
	/// <summary>A file path.</summary>
	public class File
	{
		public File(string path) { Path = path; }
		public string Path { get; }
		public string AbsolutePath => System.IO.Path.GetFullPath(Path);
	}
}

namespace Android.OS
{
	/// <summary>Access mode flags of ParcelFileDescriptor.Open.</summary>
	[Flags]
	public enum ParcelFileDescriptorMode
	{
		ReadOnly = 0x10000000,
	}

	/// <summary>An open file; Open throws FileNotFoundException for a missing file.</summary>
	public class ParcelFileDescriptor : IDisposable
	{
		internal FileStream m_Stream;

		private ParcelFileDescriptor(FileStream stream) { m_Stream = stream; }

		public static ParcelFileDescriptor Open(Java.IO.File file, ParcelFileDescriptorMode mode)
		{
			return new ParcelFileDescriptor(new FileStream(file.Path, FileMode.Open, FileAccess.Read, FileShare.Read));
		}

		public void Dispose()
		{
			m_Stream?.Dispose();
			m_Stream = null;
		}
	}
}

namespace Android.Graphics
{
	/// <summary>A rectangle (only passed as null to Page.Render).</summary>
	public class Rect { }

	/// <summary>A transform (only passed as null to Page.Render).</summary>
	public class Matrix { }
}

namespace Android.Graphics.Pdf
{
	using Android.OS;

	/// <summary>What a page is rendered for.</summary>
	public enum PdfRenderPageMode
	{
		ForDisplay = 1,
		ForPrint = 2,
	}

	/// <summary>
	/// Reads a PDF from a file descriptor, which it owns from then on. A file that does not start
	/// with "%PDF-" throws IOException, as the system renderer does for a broken file.
	/// </summary>
	public class PdfRenderer : IDisposable
	{
		private ParcelFileDescriptor m_FileDescriptor;
		private readonly string m_Inhalt;
		private readonly List<Match> m_Seiten;

		public PdfRenderer(ParcelFileDescriptor fileDescriptor)
		{
			m_FileDescriptor = fileDescriptor;
			MemoryStream Kopie = new MemoryStream();
			fileDescriptor.m_Stream.Position = 0;
			fileDescriptor.m_Stream.CopyTo(Kopie);
			m_Inhalt = Encoding.Latin1.GetString(Kopie.ToArray());
			if (!m_Inhalt.StartsWith("%PDF-"))
				throw new IOException("file not in PDF format or corrupted");
			// Page objects are "/Type /Page"; "/Type /Pages" marks the page tree nodes.
			m_Seiten = Regex.Matches(m_Inhalt, @"/Type\s*/Page(?![A-Za-z])").ToList();
		}

		public int PageCount => m_Seiten.Count;

		public Page OpenPage(int index)
		{
			if (index < 0 || index >= m_Seiten.Count)
				throw new ArgumentOutOfRangeException(nameof(index), "Invalid page index");
			return new Page(LeseMediaBox(m_Seiten[index].Index));
		}

		/// <summary>
		/// The MediaBox of the page object around the given position, else the first one of the file
		/// (inherited from the page tree), else US Letter (612 x 792 points).
		/// </summary>
		private (int Width, int Height) LeseMediaBox(int Position)
		{
			const string MediaBox = @"/MediaBox\s*\[\s*([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)\s*\]";
			int iStart = m_Inhalt.LastIndexOf(" obj", Position, StringComparison.Ordinal);
			int iEnde = m_Inhalt.IndexOf("endobj", Position, StringComparison.Ordinal);
			if (iStart < 0) iStart = 0;
			if (iEnde < 0) iEnde = m_Inhalt.Length;
			Match Box = Regex.Match(m_Inhalt.Substring(iStart, iEnde - iStart), MediaBox);
			if (!Box.Success)
				Box = Regex.Match(m_Inhalt, MediaBox);
			if (!Box.Success)
				return (612, 792);
			double Wert(int i) => double.Parse(Box.Groups[i].Value, System.Globalization.CultureInfo.InvariantCulture);
			return ((int)Math.Abs(Wert(3) - Wert(1)), (int)Math.Abs(Wert(4) - Wert(2)));
		}

		public void Dispose()
		{
			m_FileDescriptor?.Dispose();
			m_FileDescriptor = null;
		}

		/// <summary>An open page with its size in points.</summary>
		public class Page : IDisposable
		{
			internal Page((int Width, int Height) Size) { Width = Size.Width; Height = Size.Height; }

			public int Width { get; }
			public int Height { get; }

			/// <summary>Stand-in: the page content is not drawn, the bitmap is filled white.</summary>
			public void Render(Bitmap destination, Rect destClip, Matrix transform, PdfRenderPageMode renderMode)
			{
				destination.EraseColor(Color.White.ToArgb());
			}

			public void Dispose() { }
		}
	}
}
