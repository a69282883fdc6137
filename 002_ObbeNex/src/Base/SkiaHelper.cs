/*
 * Provides a text-measuring helper and SKImageButton_Base64, a tappable image view built on
 * ImageWithZoom_SkizzeBase that shows a base64-encoded image. PageShowBase64ImageHelper is the
 * image source handed to the base class. It always reports a single image at index 0, decoded from
 * the button's ImageAsBase64 property. Its navigation, zoom, modification and paint hooks do
 * nothing. A tap first awaits press feedback and then executes the bindable Command with
 * CommandParameter. In sketch mode each paint copies the bound Markierungen into completedPaths
 * before the base draws, and the reported size comes from m_szSkizzeSize.
 */
using System.Windows.Input;
using ObbeNex.Pages;
using SkiaSharp;

namespace ObbeNex.Base
{
    public static class SkiaHelper
    {
        /// <summary>
        /// Null or empty text yields an all-zero rectangle without touching Paint; otherwise the
        /// ref overload of SKPaint.MeasureText fills rc with the text bounds.
        /// </summary>
        static public SKRect MeasureText(string Text, SKPaint Paint)
        {
            SKRect rc = new SKRect(0, 0, 0, 0);
            if (string.IsNullOrEmpty(Text) == false)
                Paint.MeasureText(Text, ref rc);
            return rc;
        }


    }
    #region SKImageButton_Base64
    /// <summary>
    /// Image provider for exactly one image that the owning button holds as a base64 string.
    /// </summary>
    class PageShowBase64ImageHelper : ObbeNex.Controls.IPageShowImages
    {
        private SKImageButton_Base64 m_Parent;

        internal PageShowBase64ImageHelper(SKImageButton_Base64 _Parent)
        {
            m_Parent=_Parent;
        }

        public int GetCurIndex()
        {
            return 0;
        }

        public System.IO.Stream GetImage()
        {
            // Decodes on every call into a new MemoryStream; Convert.FromBase64String throws on
            // null or malformed base64.
            return new System.IO.MemoryStream(Convert.FromBase64String(m_Parent.ImageAsBase64));
        }

        public int GetImageCount()
        {
            return 1;
        }

        public string GetTextLadeBild()
        {
            return "Lade Bild";
        }

        public Controls.CLabel GetUeberschriftLabel()
        {
            // The header label comes from the page that owns the button, not from the button
            // itself.
            return m_Parent.m_MainParent.GetUeberschriftLabel();
        }

        public void OnButtonClicked(bool bIncr)
        {

        }

        public void OnZoomChanged()
        {

        }

        public void SetModified(bool bModified = true)
        {

        }

        public bool SpecialPaintCanvas(SkiaSharp.Views.Maui.SKPaintSurfaceEventArgs args, Controls.ImageWithZoom ParentImage)
        {
            return false;
        }

        public virtual void PostDrawImage(SkiaSharp.Views.Maui.SKPaintSurfaceEventArgs args, Controls.ImageWithZoom ParentImage)
        {
        }

        public void PostProcessImage(ref SKImage img)
        {
        }

        public SKPaint? GetSKPaintForDrawImage()
        {
            return null;
        }

    }
    public class SKImageButton_Base64 : AlmeNo.ImageWithZoom_SkizzeBase
    {
        internal PageBaseWithProgress m_MainParent;
        /// <summary>
        /// The base is built without a parent; the helper is attached through SetParent right
        /// afterwards, and only then is tap handling added.
        /// </summary>
        public SKImageButton_Base64(PageBaseWithProgress _Parent) : base(null)
        {
            m_MainParent=_Parent;
            SetParent(new PageShowBase64ImageHelper(this));
            Initialize();
            HorizontalOptions = LayoutOptions.Center;
            VerticalOptions = LayoutOptions.Center;
        }


        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// The bindable properties below are one-way. Command and CommandParameter are read only
        /// when a tap fires.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create("Command", typeof(ICommand), typeof(SKImageButton_Base64), null, BindingMode.OneWay);

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create("CommandParameter", typeof(object), typeof(SKImageButton_Base64), null, BindingMode.OneWay);

        public List<CDrawingObjectPath> Markierungen
        {
            get => (List<CDrawingObjectPath>)GetValue(MarkierungenProperty);
            set => SetValue(MarkierungenProperty, value);
        }

        public static readonly BindableProperty MarkierungenProperty =
            BindableProperty.Create("Markierungen", typeof(List<CDrawingObjectPath>), typeof(SKImageButton_Base64), null, BindingMode.OneWay);

        public string ImageAsBase64
        {
            get => (string)GetValue(ImageAsBase64Property);
            set => SetValue(ImageAsBase64Property, value);
        }

        public static readonly BindableProperty ImageAsBase64Property =
            BindableProperty.Create("ImageAsBase64", typeof(string), typeof(SKImageButton_Base64), null, BindingMode.OneWay);


        public bool m_bIstSkizze
        {
            get => (bool)GetValue(IstSkizzeProperty);
            set => SetValue(IstSkizzeProperty, value);
        }

        public static readonly BindableProperty IstSkizzeProperty =
            BindableProperty.Create("IstSkizze", typeof(bool), typeof(SKImageButton_Base64), null, BindingMode.OneWay);


        public SKSizeI m_szSkizzeSize
        {
            get => (SKSizeI)GetValue(SkizzeSizeProperty);
            set => SetValue(SkizzeSizeProperty, value);
        }

        public static readonly BindableProperty SkizzeSizeProperty =
            BindableProperty.Create("SkizzeSize", typeof(SKSizeI), typeof(SKImageButton_Base64), null, BindingMode.OneWay);



        /// <summary>
        /// Press feedback is awaited before the command runs; with no Command set, a tap only shows
        /// the feedback.
        /// </summary>
        public async void DoActionNow()
        {
            await CCommon.ShowPress(this);
            if (Command != null)
                Command.Execute(CommandParameter);
        }


        /// <summary>
        /// Each read creates a new Command; Initialize reads it once for the tap recognizer.
        /// </summary>
        private ICommand TransitionCommand
            => new Command(() => 
            { 
                DoActionNow();
            });


        public void Initialize()
        {
            GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = TransitionCommand
            });
        }

        protected override SKSizeI GetGroesse()
        {
            return m_szSkizzeSize;
        }

        protected override bool IstSkizze()
        {
            return m_bIstSkizze;
        }


        internal void UpdateMarkierungen()
        {
            // Locks completedPaths so that replacing its contents does not interleave with other
            // code that locks the same list.
            lock(completedPaths)
            {
                completedPaths.Clear();
                // A null Markierungen leaves the list empty, so no markings are drawn.
                if(Markierungen!=null)
                    completedPaths.AddRange(Markierungen);
            }
        }
        override protected void SkiaCtrl_PaintSurface(object sender, SkiaSharp.Views.Maui.SKPaintSurfaceEventArgs args)
        {
            // Markings are refreshed before the base paint, so a frame always shows the current
            // Markierungen value.
            if(m_bIstSkizze)
                UpdateMarkierungen();
            base.SkiaCtrl_PaintSurface(sender, args);
        }
    }

    #endregion
}
