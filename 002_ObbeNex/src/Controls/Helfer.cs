using Microsoft.Maui.Platform;
using SkiaSharp;
using static System.Net.Mime.MediaTypeNames;

namespace ObbeNex.Controls
{
    /// <summary>
    /// Keeps an SKImage together with the SKData it was made from so both are freed in one Dispose
    /// call.
    /// </summary>
    public class CSKImageDataFromStream : IDisposable
    {
        // SKImage und SKData müssen zusammen vorliegen!
        // Sind beide zusammen disposable!
        public SKData m_SKData = null;
        public SKImage m_SKImage = null;

        public CSKImageDataFromStream(SKImage _SKImage, SKData _SKData)
        {
            m_SKImage = _SKImage;
            m_SKData = _SKData;
        }

        public void Dispose()
        {
            // Either field may be null, so each is checked before disposing it.
            if (m_SKData != null)
                m_SKData.Dispose();
            if (m_SKImage != null)
                m_SKImage.Dispose();

        }
    }

    /// <summary>
    /// Eine statische Klasse, mit sich alle mit NUR Stream geladene View annehmen lassen.
    /// Einige ImageWithZoom benutzen intern einen Stream, der nicht für das internet greifbar sit.
    /// Da diese aber intern asynchron laden, kann das so sein, dass das laden abgebrochen werden muss, wenn eine Seite dann verlassen und nicht mehr benötigt wird!
    /// </summary>
    public static class CActiveImageWithZoomTasks
    {
        private static object _lockobject = new object();

        /// <summary>
        /// Weak references let pages and their images be collected while still registered.
        /// </summary>
        static List<WeakReference<ImageWithZoom>> m_Images = new List<WeakReference<ImageWithZoom>>();

        public static void Register(ImageWithZoom vw)
        {
            lock (_lockobject)
            {
                // Aufräumen
                for (int i = m_Images.Count - 1; i >= 0; i--)
                {
                    var wr = m_Images[i];
                    ImageWithZoom image = null;
                    if (!wr.TryGetTarget(out image))
                    {
                        m_Images.RemoveAt(i);
                    }
                }

                m_Images.Add(new WeakReference<ImageWithZoom>(vw));
            }
        }


        /// <summary>
        /// Asks every image still alive to stop loading, for use when a page is left; the lock
        /// keeps Register from changing the list during the loop.
        /// </summary>
        public static void CancelImageLoading()
        {
            lock (_lockobject)
            {
                foreach (var wr in m_Images)
                {
                    ImageWithZoom image = null;
                    if (wr.TryGetTarget(out image))
                    {
                        image.CancelImageLoading();
                    }
                }
            }
        }


    }
}
