/*
 * Adds a tap gesture to a simple text label, optionally styled as a link. The tap count and the
 * action are fixed at construction. m_bShowAsLink is read both when the label is built and on each
 * tap.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using System.Windows.Input;

namespace ObbeNex.DocView
{
    internal class CFrameContent_SimpleText_MitTap : CFrameContent_SimpleText
    {
        int m_TapCount;
        Action m_TapAction;
        public bool m_bShowAsLink;

        public CFrameContent_SimpleText_MitTap(PageBaseWithProgress _Parent, string _FrameTitle, string _Text, int _TapCount, Action _TapAction) : base(_Parent, _FrameTitle, _Text)
        {
            m_TapCount = _TapCount;
            m_TapAction = _TapAction;
        }

        protected override CLabel CreateLabel()
        {
            var lbl = base.CreateLabel();

            if (m_bShowAsLink)
            {
                lbl.TextColor = MFColors.m_MFBlau;

                lbl.BackgroundColor = Microsoft.Maui.Graphics.Colors.Transparent;
            }

            var tapRecognizer = new TapGestureRecognizer();
            // The action fires only after m_TapCount taps, for example 2 for a double tap.
            tapRecognizer.NumberOfTapsRequired = m_TapCount;
            ICommand tapCommand = new Command(async () =>
            {
                // Awaiting the press effect first means the action starts only after the visual
                // feedback on link labels.
                if (m_bShowAsLink)
                {
                    await CCommon.ShowPress(lbl);
                }
                m_TapAction?.Invoke();
            });
            tapRecognizer.Command = tapCommand;
            lbl.GestureRecognizers.Add(tapRecognizer);

            return lbl;
        }
    }

}
