/*
 * Shows a dialog with a slider from 0 to 100 percent that scales an original pixel size while
 * keeping its aspect ratio. Each slider move recomputes the new size and shows it in a label as
 * percentage, original size and new size. The label turns red while the new size is invalid. On OK
 * the dialog refuses to close with an invalid size. Otherwise it passes the new size to the
 * callback, and the callback's result decides whether the dialog closes.
 */
using Microsoft.Maui.Controls;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.ValueConverter;
using ObbeNex.XMLHelper;
using Microsoft.Maui.Graphics;
using SkiaSharp;
using System.Text;
using System.Threading.Tasks;

namespace ObbeNex.AlmeNo
{
    public class CDialogResizeImage : CDialogBaseCtrl
    {
        /// <summary>
        /// The returned result is handed back from CanCloseDialogWithOK, so a failing result from
        /// the callback keeps the dialog open.
        /// </summary>
        public delegate CSuccessResult T_OnSizeChanged(SKSizeI NewValue);

        Slider m_Slider;
        CLabel m_Label;
        SKSizeI m_OriginalGroesse;
        SKSizeI m_NeueGroesse;
        T_OnSizeChanged m_OnSizeChanged;

        public CDialogResizeImage (SKSizeI _OriginalGroesse, T_OnSizeChanged _OnSizeChanged) : base ("Bildgröße", false)
        {
            m_OriginalGroesse = _OriginalGroesse;
            // Starts equal to the original, which counts as invalid, but it is overwritten as soon
            // as the slider value is set below.
            m_NeueGroesse = _OriginalGroesse;
            m_OnSizeChanged = _OnSizeChanged;
            m_Slider = new Microsoft.Maui.Controls.Slider()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ThumbColor = MFColors.m_MFBlau,
                MinimumTrackColor = MFColors.m_MFBlau,
                MaximumTrackColor = MFColors.m_ColorForeground,
                Minimum = 0,
                Maximum = 100
            };

            m_Label = CCommon.CreateTextLabel("");
            // The handler is attached before the value is set and after the label exists, because
            // the handler writes to m_Label. Changing Value from its initial 0 to 75 fires the
            // handler once, so the dialog opens at 75% with the label already filled in.
            m_Slider.ValueChanged += OnSliderValueChanged;
            m_Slider.Value = 75;
            Add(m_Slider);
            Add(m_Label);
        }

        bool HabeGueltigeNeueGroesse()
        {
            if (m_NeueGroesse.Width <= 0 || m_NeueGroesse.Height <= 0) { return false; }
            // A size equal to the original is rejected, so 100% never passes as a change.
            if (m_NeueGroesse == m_OriginalGroesse) { return false; }
            return true;
        }

        private void OnSliderValueChanged(object sender, ValueChangedEventArgs e)
        {
            StringBuilder sb = new StringBuilder("");
            sb.AppendFormat("{0:0}%", e.NewValue); 
            if (m_OriginalGroesse.Width <=0 || m_OriginalGroesse.Height <= 0)
            {
                // A zero or negative original size gives 0x0, which HabeGueltigeNeueGroesse
                // rejects, so the label shows red.
                m_NeueGroesse = new SkiaSharp.SKSizeI(0, 0);
            }
            else
            {
                // Width is rounded, and height is derived from the rounded width to keep the
                // ratio. Example: 1000x750 at 75% gives width (int)(0.5+750)=750 and height
                // (int)(0.5+750*750/1000.0)=(int)(563.0)=563.
                int NeueBreite = (int)(0.5 + m_OriginalGroesse.Width * e.NewValue / 100.0);
                m_NeueGroesse.Width = NeueBreite;
                m_NeueGroesse.Height = (int)(0.5 + (double)m_OriginalGroesse.Height * m_NeueGroesse.Width / m_OriginalGroesse.Width);
            }
            sb.AppendFormat(" {0}x{1}", m_OriginalGroesse.Width, m_OriginalGroesse.Height);
            sb.AppendFormat(" -> {0}x{1}", m_NeueGroesse.Width, m_NeueGroesse.Height);
            m_Label.TextColor = HabeGueltigeNeueGroesse()?MFColors.m_ColorForeground: MFColors.m_GetRedColor;
            m_Label.Text = sb.ToString();
        }

        public override Task<CSuccessResult> CanCloseDialogWithOK()
        {
            // The same validity check that colours the label decides here, so a red label always
            // means OK is refused.
            if (!HabeGueltigeNeueGroesse())
            {
                return Task.FromResult<CSuccessResult>(CSuccessResult.Fehler("Die neue Größe ist ungültig."));
            }
            if (m_OnSizeChanged != null)
            {
                return Task.FromResult(m_OnSizeChanged(m_NeueGroesse));
            }
            return Task.FromResult(CSuccessResult.OK(null));
        }
    }
}
