// Stand-in for the package ZXing.Net.Maui (not served): CameraBarcodeReaderView, BarcodeReaderOptions,
// BarcodeFormat and the detection event. The camera is a device: here a frame is handed in as an
// SKBitmap (ProcessFrame) and decoded with the real ZXing.Net 0.16.11.
using SkiaSharp;

namespace ZXing.Net.Maui
{
	/// <summary>Barcode formats (flags).</summary>
	[Flags]
	public enum BarcodeFormat
	{
		None = 0,
		Aztec = 1,
		Codabar = 2,
		Code39 = 4,
		Code93 = 8,
		Code128 = 16,
		DataMatrix = 32,
		Ean8 = 64,
		Ean13 = 128,
		Itf = 256,
		MaxiCode = 512,
		Pdf417 = 1024,
		QrCode = 2048,
		Rss14 = 4096,
		RssExpanded = 8192,
		UpcA = 16384,
		UpcE = 32768,
		UpcEanExtension = 65536,
	}

	/// <summary>What the reader looks for.</summary>
	public record BarcodeReaderOptions
	{
		public bool AutoRotate { get; init; }
		public bool TryHarder { get; init; }
		public bool TryInverted { get; init; }
		public BarcodeFormat Formats { get; init; }
		public bool Multiple { get; init; }
	}

	/// <summary>One decoded barcode.</summary>
	public record BarcodeResult
	{
		public string Value { get; init; }
		public BarcodeFormat Format { get; init; }
		public byte[] Raw { get; init; }
	}

	/// <summary>Arguments of BarcodesDetected.</summary>
	public class BarcodeDetectionEventArgs : EventArgs
	{
		public BarcodeDetectionEventArgs(BarcodeResult[] results) { Results = results; }
		public BarcodeResult[] Results { get; }
	}
}

namespace ZXing.Net.Maui.Controls
{
	/// <summary>
	/// Camera view that reports barcodes. ProcessFrame stands in for a camera frame: it decodes the
	/// image and raises BarcodesDetected when codes of the wanted formats are found.
	/// </summary>
	public class CameraBarcodeReaderView : Microsoft.Maui.Controls.View
	{
		public ZXing.Net.Maui.BarcodeReaderOptions Options { get; set; } = new();
		public bool IsDetecting { get; set; } = true;

		public event EventHandler<ZXing.Net.Maui.BarcodeDetectionEventArgs> BarcodesDetected;

		/// <summary>Decodes one frame; returns the codes found (empty when none).</summary>
		public ZXing.Net.Maui.BarcodeResult[] ProcessFrame(SKBitmap frame)
		{
			if (!IsDetecting)
				return Array.Empty<ZXing.Net.Maui.BarcodeResult>();

			using SKBitmap bgra = frame.ColorType == SKColorType.Bgra8888 ? frame.Copy() : frame.Copy(SKColorType.Bgra8888);
			byte[] pixels = bgra.Bytes;
			LuminanceSource source = new RGBLuminanceSource(pixels, bgra.Width, bgra.Height, RGBLuminanceSource.BitmapFormat.BGRA32);

			ZXing.Net.Maui.BarcodeReaderOptions o = Options ?? new();
			BarcodeReaderGeneric reader = new BarcodeReaderGeneric
			{
				AutoRotate = o.AutoRotate,
				Options = new ZXing.Common.DecodingOptions
				{
					TryHarder = o.TryHarder,
					TryInverted = o.TryInverted,
					PossibleFormats = ToZXingFormats(o.Formats),
				},
			};

			Result[] found = o.Multiple ? reader.DecodeMultiple(source) : (reader.Decode(source) is Result r ? new[] { r } : null);
			ZXing.Net.Maui.BarcodeResult[] results = (found ?? Array.Empty<Result>())
				.Select(x => new ZXing.Net.Maui.BarcodeResult { Value = x.Text, Format = FromZXingFormat(x.BarcodeFormat), Raw = x.RawBytes })
				.ToArray();
			// BarcodesDetected fires synchronously on the thread that called ProcessFrame, and
			// only for frames handed in through it; the package's view raises it from its own
			// camera frame processing instead.
			if (results.Length > 0)
				BarcodesDetected?.Invoke(this, new ZXing.Net.Maui.BarcodeDetectionEventArgs(results));
			return results;
		}

		private static readonly (ZXing.Net.Maui.BarcodeFormat Maui, ZXing.BarcodeFormat ZX)[] s_Formats =
		{
			(ZXing.Net.Maui.BarcodeFormat.Aztec, ZXing.BarcodeFormat.AZTEC),
			(ZXing.Net.Maui.BarcodeFormat.Codabar, ZXing.BarcodeFormat.CODABAR),
			(ZXing.Net.Maui.BarcodeFormat.Code39, ZXing.BarcodeFormat.CODE_39),
			(ZXing.Net.Maui.BarcodeFormat.Code93, ZXing.BarcodeFormat.CODE_93),
			(ZXing.Net.Maui.BarcodeFormat.Code128, ZXing.BarcodeFormat.CODE_128),
			(ZXing.Net.Maui.BarcodeFormat.DataMatrix, ZXing.BarcodeFormat.DATA_MATRIX),
			(ZXing.Net.Maui.BarcodeFormat.Ean8, ZXing.BarcodeFormat.EAN_8),
			(ZXing.Net.Maui.BarcodeFormat.Ean13, ZXing.BarcodeFormat.EAN_13),
			(ZXing.Net.Maui.BarcodeFormat.Itf, ZXing.BarcodeFormat.ITF),
			(ZXing.Net.Maui.BarcodeFormat.MaxiCode, ZXing.BarcodeFormat.MAXICODE),
			(ZXing.Net.Maui.BarcodeFormat.Pdf417, ZXing.BarcodeFormat.PDF_417),
			(ZXing.Net.Maui.BarcodeFormat.QrCode, ZXing.BarcodeFormat.QR_CODE),
			(ZXing.Net.Maui.BarcodeFormat.Rss14, ZXing.BarcodeFormat.RSS_14),
			(ZXing.Net.Maui.BarcodeFormat.RssExpanded, ZXing.BarcodeFormat.RSS_EXPANDED),
			(ZXing.Net.Maui.BarcodeFormat.UpcA, ZXing.BarcodeFormat.UPC_A),
			(ZXing.Net.Maui.BarcodeFormat.UpcE, ZXing.BarcodeFormat.UPC_E),
			(ZXing.Net.Maui.BarcodeFormat.UpcEanExtension, ZXing.BarcodeFormat.UPC_EAN_EXTENSION),
		};

		private static List<ZXing.BarcodeFormat> ToZXingFormats(ZXing.Net.Maui.BarcodeFormat f)
			=> f == ZXing.Net.Maui.BarcodeFormat.None ? null : s_Formats.Where(x => f.HasFlag(x.Maui)).Select(x => x.ZX).ToList();

		private static ZXing.Net.Maui.BarcodeFormat FromZXingFormat(ZXing.BarcodeFormat f)
			=> s_Formats.FirstOrDefault(x => x.ZX == f).Maui;
	}
}
