namespace ObbeNex.Base
{
    using ObbeNex.ValueConverter;

    /// <summary> Zeigt Bild mit Source=ResourceBild oder aus String-Dateiname </summary>
    public class CShortcutImage : MFImageButton
    {
        private string LastImageRes = "";

        public CShortcutImage()
        {
            HeightRequest = CCommon.DefaultIconSize;
            WidthRequest = CCommon.DefaultIconSize;
            Aspect = Microsoft.Maui.Aspect.AspectFit;
        }

        /// <summary> Bild aus _ImgRes; ein Tippen führt cmd aus (null: ohne Aktion) </summary>
        public CShortcutImage(string _ImgRes, Action cmd) : this()
        {
            SetShortcutImage(_ImgRes);
            if (cmd != null)
            {
                Command = new Command(cmd);
            }
        }

        /// <summary> da der Konvertervorgang recht zeitaufwändig ist, wir hier "cached"</summary>
        public void SetShortcutImage(string _ImgRes)
        {
            // Skips the costly conversion when the same source is set again. Fails if _ImgRes is
            // null.
            if (LastImageRes.Equals(_ImgRes)) return;
            LastImageRes = _ImgRes;
            Source = Converter.GetImageSource(_ImgRes);
        }

        static public GetImageSourceFromName Converter = new GetImageSourceFromName();

        public void Zoom(double Faktor)
        {
            // Multiplies the current request, so repeated calls compound.
            HeightRequest *= Faktor;
            WidthRequest *= Faktor;
        }
    }
}
