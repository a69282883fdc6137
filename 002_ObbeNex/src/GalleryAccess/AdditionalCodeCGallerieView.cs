/*
 * Supplies display helpers for the gallery list. A converter turns a bool selection flag into one
 * of two colours, and a static accessor builds that converter with the app's blue and foreground
 * colours. ImagePreview is a zoom image control that acts as its own single-image source. It reads
 * its bytes through a bindable Func<byte[]> that gallery rows supply, and it opens them as a
 * stream only when the image is requested.
 */
using System.Globalization;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Controls;
using SkiaSharp;
using SkiaSharp.Views.Maui;

namespace ObbeNex.GalleryAccess;
#region ColorFromSelectedProperty

/// <summary>
/// Maps true to the selected colour and false to the unselected one, for use in bindings on row
/// selection state.
/// </summary>
public class ColorFromSelectedProperty : IValueConverter
{
    private Color m_clrSel, m_clrNoSel;
    public ColorFromSelectedProperty(Color clrSel, Color clrNoSel)
    {
        m_clrSel = clrSel;
        m_clrNoSel = clrNoSel;
    }
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The value must be a boxed bool, because the unboxing cast throws on null or on any other
        // type.
        return !(bool)value ? m_clrNoSel : m_clrSel;
    }
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The colour is passed back unchanged; no bool is reconstructed from it.
        return value;
    }
}
#endregion
#region SelectedTextColorProperty

public static class SelectedTextColorProperty
{
    /// <summary>
    /// Expression-bodied, so each access creates a new converter instance.
    /// </summary>
    public static ColorFromSelectedProperty m_Converter => new ColorFromSelectedProperty(MFColors.m_MFBlau, MFColors.m_ColorForeground);
}
#endregion
#region ImagePreview

public class ImagePreview
    :
    ImageWithZoom,
    IPageShowImages
{
    #region BindableProperty

    public Func<byte[]> m_SourceDataProperty
    {
        get { return (Func<byte[]>)GetValue(SourceDataProperty); }
        set { SetValue(SourceDataProperty, value); }
    }
    #endregion
    #region Init

    /// <summary>
    /// Passes itself to SetParent so that the zoom base class pulls the image, count and paint
    /// callbacks from this object's IPageShowImages members. The empty no-data text and disabled
    /// pinch/pan make it a static thumbnail.
    /// </summary>
    public ImagePreview():base(null)
    {
        SetParent(this);
        m_TextKeineDaten = "";
        m_bSupportPinchPan = false;
    }
    #endregion
    #region IPageShowImages

    public CLabel GetUeberschriftLabel()
    {
        return null;
    }
    public string GetTextLadeBild()
    {
        return "Lade Bild";
    }
    public Stream GetImage()
    {
        // The delegate is invoked on every call, so the bytes are fetched at load time rather than
        // when the binding was set.
        Func<byte[]> ccc = m_SourceDataProperty;
        if (ccc == null)
        {
            return null;
        }
        byte[] ddd = ccc();
        if (ddd == null)
        {
            return null;
        }
        // Returns a fresh stream over the array each time, so every load starts at position 0.
        return new MemoryStream(ddd);
    }
    /// <summary>
    /// Always one image at index 0, so there is nothing to page through.
    /// </summary>
    public int GetImageCount()
    {
        return 1;
    }
    public int GetCurIndex()
    {
        return 0;
    }
    public void OnZoomChanged()
    {
    }
    public void OnButtonClicked(bool bIncr)
    {
    }
    public void SetModified(bool bModified = true)
    {
    }
    public virtual bool SpecialPaintCanvas(SKPaintSurfaceEventArgs args, ImageWithZoom ParentImage)
    {
        return false;
    }
    public virtual void PostDrawImage(SKPaintSurfaceEventArgs args, ImageWithZoom ParentImage)
    {

    }
    public void PostProcessImage(ref SKImage img)
    {
    }
    public SKPaint GetSKPaintForDrawImage()
    {
        return null;
    }
    #endregion
    #region BindableProperty Datenhaltung
    /// <summary>
    /// Bound one-way with no change callback, so assigning a new delegate does not by itself
    /// trigger a reload here.
    /// </summary>
    public static readonly BindableProperty SourceDataProperty = BindableProperty.Create(
        propertyName: "m_SourceDataProperty",
        returnType: typeof(Func<byte[]>),
        declaringType: typeof(ImagePreview),
        defaultValue: default(Func<byte[]>),
        propertyChanged: null,
        defaultBindingMode: BindingMode.OneWay);
    #endregion
}
#endregion
