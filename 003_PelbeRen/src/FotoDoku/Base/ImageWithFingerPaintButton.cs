/*
 * Provides a tappable MAUI thumbnail that shows one image file or sketch, draws its bound markings
 * and runs a bound command when tapped. PageShowImagesHelper is the image source the control hands
 * to its base through SetParent. It reports exactly one image at index 0. Before opening
 * ImageFilename through MFFSFileSystem, it copies the Markierungen into completedPaths. Bindable
 * properties carry the file name, markings, sketch flag, sketch size, command and parameter. The
 * GetGroesse and IstSkizze overrides pass the size and flag to the base. A tap goes through
 * TransitionCommand to DoActionNow, which plays the press feedback before running Command.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.AlmeNo;
using ObbeNex.Pages;
using SkiaSharp;
using SkiaSharp.Views.Maui;

namespace PelbeRen.FotoDoku.Base
{
    /// <summary>
    /// habe festgestellt, dass ich es nicht schaffe, ImageWithFingerPaint.ImageWithFingerPaintButton im DataTemplate unterzubringen
    /// Daher habe ich hier den Ansatz des ImageWithFingerPaintButton reproduziert
    /// </summary>
    /// 
    internal class PageShowImagesHelper : IPageShowImages
    {
        /// <summary>
        /// The control this helper serves, used for its file name, its markings and its owning
        /// page.
        /// </summary>
        ImageWithFingerPaintButton m_Parent;
        internal PageShowImagesHelper(ImageWithFingerPaintButton _Parent) { m_Parent = _Parent; }

        /// <summary>
        /// With a single image, the index is always 0 and the count always 1.
        /// </summary>
        public int GetCurIndex()
        {
            return 0;
        }
        /// <summary>
        /// Markings are refreshed first so photo thumbnails draw the current bound paths. Without a
        /// file name, it returns null and opens nothing.
        /// </summary>
        public Stream GetImage()
        {
            m_Parent.UpdateMarkierungen();
            if (m_Parent.ImageFilename == null)
                return null;
            else
            return ObbeNex.AcrIOReplacement.MFFSFileSystem.GetFile(m_Parent.ImageFilename).OpenRead();
        }
        public int GetImageCount()
        {
            return 1;
        }
        public string GetTextLadeBild()
        {
            return "Lade Bild";
        }
        /// <summary>
        /// Uses the heading label of the page passed to the control's constructor.
        /// </summary>
        public CLabel GetUeberschriftLabel()
        {
            return m_Parent.m_MainParent.GetUeberschriftLabel();
        }
        /// <summary>
        /// Navigation, zoom and modified notifications do nothing here.
        /// </summary>
        public void OnButtonClicked(bool bIncr)
        {
        }
        public void OnZoomChanged()
        {
        }
        public void SetModified(bool bModified = true)
        {
        }
        /// <summary>
        /// Adds no special canvas painting and reports false.
        /// </summary>
        public bool SpecialPaintCanvas(SKPaintSurfaceEventArgs args, ImageWithZoom ParentImage)
        {
            return false;
        }
        public virtual void PostDrawImage(SKPaintSurfaceEventArgs args, ImageWithZoom ParentImage)
        {
        }
        public void PostProcessImage(ref SkiaSharp.SKImage img)
        {
        }
        /// <summary>
        /// Supplies no paint object for drawing the image.
        /// </summary>
        public SkiaSharp.SKPaint GetSKPaintForDrawImage()
        {
            return null;
        }
    }

    public class ImageWithFingerPaintButton : ImageWithZoom_SkizzeBase
    {
        /// <summary>
        /// The command run after a tap; CommandParameter is passed to it.
        /// </summary>
        public static readonly Microsoft.Maui.Controls.BindableProperty CommandProperty =
                                Microsoft.Maui.Controls.BindableProperty.Create(nameof(Command), typeof(System.Windows.Input.ICommand), typeof(ImageWithFingerPaintButton));

        public static readonly Microsoft.Maui.Controls.BindableProperty CommandParameterProperty =
                                Microsoft.Maui.Controls.BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(ImageWithFingerPaintButton));

        public System.Windows.Input.ICommand Command
        {
            get { return (System.Windows.Input.ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public static readonly Microsoft.Maui.Controls.BindableProperty ImageFilenameProperty =
                                Microsoft.Maui.Controls.BindableProperty.Create(nameof(ImageFilename), typeof(string), typeof(ImageWithFingerPaintButton));

        public static readonly Microsoft.Maui.Controls.BindableProperty MarkierungenProperty =
                                Microsoft.Maui.Controls.BindableProperty.Create(nameof(Markierungen), typeof(List<CDrawingObjectPath>), typeof(ImageWithFingerPaintButton));

        public static readonly Microsoft.Maui.Controls.BindableProperty IstSkizzeProperty =
                                Microsoft.Maui.Controls.BindableProperty.Create(nameof(IstSkizze), typeof(bool), typeof(ImageWithFingerPaintButton));

        /// <summary>
        /// Registered under the name "SkizzeSize", while the CLR wrapper is m_szSkizzeSize.
        /// Bindings must use this field, not a property name.
        /// </summary>
        public static readonly Microsoft.Maui.Controls.BindableProperty SkizzeSizeProperty =
                                Microsoft.Maui.Controls.BindableProperty.Create("SkizzeSize", typeof(SkiaSharp.SKSizeI), typeof(ImageWithFingerPaintButton));

        public List<CDrawingObjectPath> Markierungen
        {
            get { return (List<CDrawingObjectPath>)GetValue(MarkierungenProperty); }
            set { SetValue(MarkierungenProperty, value); }
        }

        /// <summary>
        /// Backed by IstSkizzeProperty, whose registered name comes from nameof on the overridden
        /// IstSkizze method.
        /// </summary>
        public bool m_bIstSkizze
        {
            get { return (bool)GetValue(IstSkizzeProperty); }
            set { SetValue(IstSkizzeProperty, value); }
        }
        public SKSizeI m_szSkizzeSize
        {
            get { return (SkiaSharp.SKSizeI)GetValue(SkizzeSizeProperty); }
            set { SetValue(SkizzeSizeProperty, value); }
        }

        public string ImageFilename
        {
            get { return (string)GetValue(ImageFilenameProperty); }
            set { SetValue(ImageFilenameProperty, value); }
        }

        internal ObbeNex.Pages.PageBaseWithProgress m_MainParent;
        /// <summary>
        /// The base gets null, and the helper is attached afterwards with SetParent because it
        /// needs this instance. The tap recognizer is added only after that.
        /// </summary>
        public ImageWithFingerPaintButton(PageBaseWithProgress _Parent) : base(null)
        {
            m_MainParent = _Parent;
            SetParent(new PageShowImagesHelper(this));

            Initialize();
            // etwas versteckt, aber für so einen kleinen eckigen Rahmen vielleicht besser
            HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.Center;
            VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.Center;
        }

        /// <summary>
        /// async void, so callers can't await it. The press animation finishes before the command
        /// runs, and with no Command bound, the tap only shows the press.
        /// </summary>
        public async void DoActionNow()
        {
            await CCommon.ShowPress(this);
            if (Command != null)
                Command.Execute(CommandParameter);
        }

        // Um es mittig unterbringen zu können, wird der TransitionCommand an dieser Stelle benötigt
        private System.Windows.Input.ICommand TransitionCommand
        {
            // Builds a new Command on every read; only Initialize reads it.
            get
            {
                return new Microsoft.Maui.Controls.Command(()
                    =>
                { DoActionNow(); });
            }
        }

        /// <summary>
        /// Each call adds another tap recognizer.
        /// </summary>
        public void Initialize()
        {
            GestureRecognizers.Add(new Microsoft.Maui.Controls.TapGestureRecognizer
            {
                Command = TransitionCommand
            });
        }

        /// <summary>
        /// Locks completedPaths because both painting and GetImage rebuild it. The list is cleared
        /// and then refilled, so null Markierungen leave it empty.
        /// </summary>
        internal void UpdateMarkierungen()
        {
            lock (completedPaths)
            {
                completedPaths.Clear();
                if (Markierungen != null)
                    completedPaths.AddRange(Markierungen);
            }
        }
        protected override SKSizeI GetGroesse()
        {
            return m_szSkizzeSize;
        }
        protected override bool IstSkizze()
        {
            return m_bIstSkizze;
        }

        /// <summary>
        /// Sketches have no file to load, so their markings are refreshed on every paint before the
        /// base draws them.
        /// </summary>
        protected override void SkiaCtrl_PaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            if (m_bIstSkizze)
            {
                UpdateMarkierungen();
            }
            base.SkiaCtrl_PaintSurface(sender, args);
        }

    }
}
