/*
 * Reads the pixel width and height of an image from a stream, from Base64 text or from a file
 * through SkiaSharp's SKCodec, which reads the image header without decoding the pixels. The
 * Base64 and file variants wrap their data in a stream and pass it to GetPictSizeFromStream, and
 * the async variants run the same work on the thread pool. Every variant returns null instead of
 * throwing.
 */
using System.Runtime.CompilerServices;
using ObbeNex.AcrIOReplacement;
using SkiaSharp;

namespace ObbeNex.Base
{
    public static class ImageHelper
    {

        public static SKSizeI? GetPictSizeFromStream(Stream stream)
        {
            try
            {

                // Null data, or a codec that does not recognize the format, both end in null.
                using (SKData? data = SKData.Create(stream))
                {
                    if (data != null)
                    {
                        using (SKCodec codec = SKCodec.Create(data))
                        {
                            if (codec != null)
                            {
                                return new SKSizeI(codec.Info.Width, codec.Info.Height);
                            }
                        }
                    }
                }
            }
            catch (Exception Excpt)
            {
            }
            return null;
        }

        public static SKSizeI? GetPictSizeFromBase64(string ImageBase64)
        {
            try
            {
                // Invalid Base64 throws a FormatException inside the try and so also yields null.
                using (Stream stream = new MemoryStream(Convert.FromBase64String(ImageBase64)))
                {
                    return GetPictSizeFromStream(stream);
                }
            }
            catch (Exception Excpt)
            {
            }
            return null;
        }

        public static SKSizeI? GetPictSizeFromFile(string Filename)
        {
            try
            {
                MFFSFile? File = MFFSFileSystem.GetFile(Filename);
                // A missing file yields null without opening anything.
                if (File != null && File.Exists)
                {
                    using (Stream stream = File.OpenRead())
                    {
                        return GetPictSizeFromStream(stream);
                    }
                }
            }
            catch (Exception Excpt)
            {
            }
            return null;
        }

        public async static Task<SKSizeI?> GetPictSizeFromBase64Async(string ImageBase64)
        {
            return await Task.Run(() =>
            {
                return GetPictSizeFromBase64(ImageBase64);
            });
        }

        public async static Task<SKSizeI?> GetPictSizeFromFileAsync(string Filename)
        {
            return await Task.Run(() =>
            {
                return GetPictSizeFromFile(Filename);
            });
        }

    }
}
