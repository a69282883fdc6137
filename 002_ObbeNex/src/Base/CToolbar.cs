/*
 * Provides a horizontally scrolling bar of shortcut buttons. Shortcuts are appended to a
 * horizontal stack that sits inside a horizontal scroll view, and the scroll view is the toolbar's
 * visible view. Helper methods create text or image buttons styled with the menu colors and append
 * them in call order. CToolbarUnten fixes the bar's height at the icon size plus 4 and indents it
 * by 10 on the left.
 */
using ObbeNex.Controls;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace ObbeNex.Base
{
    public class CToolbarShortcutContainer : CStackLayout
    {
        public CToolbarShortcutContainer()
        {
            Spacing = 4;
            Orientation = StackOrientation.Horizontal;
            BackgroundColor = MFColors.m_MenuBk;
        }
    }
    public class CToolbar
    {
        public CScrollView m_ScrollView;
        public CToolbarShortcutContainer m_ShortcutContainer = new CToolbarShortcutContainer();

        public CToolbar()
        {
            // The container's view is placed in the scroll view at construction, so shortcuts
            // added later appear inside it.
            m_ScrollView = new CHorizontalScrollView
            {
                BackgroundColor = MFColors.m_MenuBk,
                Content = m_ShortcutContainer.GetMainView()
            };
        }
        public virtual View GetMainView()
        {
            return m_ScrollView;
        }

        public virtual void Clear()
        {
            m_ShortcutContainer.Clear();
        }
        public int GetShortcutItemLength()
        {
            return m_ShortcutContainer.Count;
        }
        public int GetVisibleShortcutItemLength()
        {
            int Result = 0;
            // Counts only the children whose IsVisible is set, unlike GetShortcutItemLength, which
            // counts all of them.
            foreach (View vw in m_ShortcutContainer.GetChildren())
            {
                if( vw.IsVisible )
                {
                    Result++;
                }
            }
            return Result;
        }
        public void AddShortcut(Microsoft.Maui.Controls.View vw)
        {
            m_ShortcutContainer.Add(vw);
        }

        public LabelButton CreateShortcutTextButton(string Text, Action? cmd = null)
        {
            LabelButton Btn = CCommon.CreateTextLabelButton(Text, cmd);
            Btn.TextColor = MFColors.m_MenuBtnText;
            // Scales the font size the created button starts with by 1.5, so 14 becomes 21.
            Btn.FontSize = Btn.FontSize * 1.5;
            Btn.FontAttributes = FontAttributes.Bold;
            Btn.BackgroundColor = MFColors.m_MenuBk;
            return Btn;
        }

        public void AddShortcutImageButton(ref CShortcutImage? Btn, string _ImgRes, Action? cmd = null)
        {
            // A button the caller already holds is reused instead of recreated, so the same
            // instance can be added again after Clear. A new button is created only when the
            // reference is null.
            if (Btn == null)
            {
                Btn = CreateShortcutImageButton(_ImgRes, cmd);
            }
            AddShortcut(Btn);
        }
        public void AddShortcutImageButton(ref CShortcutImage? Btn, ImageSource _ImgSrc, Action? cmd = null)
        {
            if (Btn == null)
            {
                Btn = CreateShortcutImageButton(_ImgSrc, cmd);
            }
            AddShortcut(Btn);
        }
        public CShortcutImage CreateShortcutImageButton(string _ImgRes, Action? cmd = null)
        {
            return CCommon.CreateShortcutImage(_ImgRes, cmd);
        }

        public CShortcutImage CreateShortcutImageButton(ImageSource _ImgRes, Action? cmd = null)
        {
            return CCommon.CreateShortcutImage(_ImgRes, cmd);
        }

        public LabelButton AddShortcutTextButton(string Text, Action? cmd = null)
        {
            LabelButton Btn = CreateShortcutTextButton(Text, cmd);
            AddShortcut(Btn);
            return Btn;
        }
        public CShortcutImage AddShortcutImageButton(string ImgRes,Action? cmd = null)
        {
            CShortcutImage Btn = CreateShortcutImageButton(ImgRes, cmd);
            AddShortcut(Btn);
            return Btn;
        }
        public CShortcutImage AddShortcutImageButton(ImageSource ImgRes, Action? cmd = null)
        {
            CShortcutImage Btn = CreateShortcutImageButton(ImgRes, cmd);
            AddShortcut(Btn);
            return Btn;
        }
    }

    public class CToolbarUnten : CToolbar
    {
        public CToolbarUnten()
        {
            m_ScrollView.Padding = new Thickness(10, 0, 0, 0);
            m_ShortcutContainer.HeightRequest = CCommon.DefaultIconSize + 4;
            m_ScrollView.HeightRequest = CCommon.DefaultIconSize + 4;
        }
    }
}
