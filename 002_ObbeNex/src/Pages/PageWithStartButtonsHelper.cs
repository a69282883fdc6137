/*
 * Fills a start page with labels, start buttons, flat buttons with icon and extra action icons,
 * horizontal lines and separators. Where views go is left to AddToStartViews and
 * GetLastStartViews; the stack layout subclass appends to a CStackLayout. While m_bStartAbstand is
 * set, the next start view is preceded by one transparent separator. AddSeparator clears the flag,
 * and AddStartAbstand sets it again. Flat buttons are framed by horizontal lines, and the last
 * view is checked so that two lines never stack.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.ValueConverter;
using System;
using System.Reflection;
using Microsoft.Maui;
using ObbeNex.XMLHelper;

namespace ObbeNex.Pages
{
    public abstract class PageWithStartButtonsHelper
    {
        /// <summary>
        /// True at first, so the very first start view is preceded by a separator.
        /// </summary>
        public bool m_bStartAbstand = true;

        public abstract void AddToStartViews(View vw);
        public abstract IView GetLastStartViews();

        /// <summary>
        /// The sizes scale base values of 20, 14, 12 and 30 through GetAnzeigeGroesse on each read.
        /// </summary>
        static public int DefaultButtonFontSize { get => CProgrammKonfigurationBase.GetAnzeigeGroesse(20); }
        static public int DefaultTextFontSize { get => CProgrammKonfigurationBase.GetAnzeigeGroesse(14); }
        static public int DefaultButtonAbstand { get => CProgrammKonfigurationBase.GetAnzeigeGroesse(12); }
        static public int DefaultButtonHeight { get => CProgrammKonfigurationBase.GetAnzeigeGroesse(30); }
        /// <summary>
        /// A plain static field, not scaled like the properties above.
        /// </summary>
        static public int DefaultFramePadding = 5;

        public void AddSeparator()
        {
            CBoxView Separator = new CBoxView();
            Separator.BackgroundColor = Colors.Transparent;
            Separator.Color = Colors.Transparent;
            // The height comes from the virtual GetSeparatorHeight, 1 by default.
            Separator.HeightRequest = GetSeparatorHeight();
            // Added directly rather than through AddStartView, so it gets no margin and does not
            // trigger another separator.
            AddToStartViews(Separator);
            m_bStartAbstand = false; // das soll der einzig einmal sein.
        }

        public void AddStartView(View vw)
        {
            if (m_bStartAbstand)
            {
                AddSeparator();
            }
            // The margin is set before adding, 4 on each side by default.
            InitMargin(vw);
            AddToStartViews(vw);
        }

        public CLabel AddStartTextBold(string Text) { return AddStartText(Text, true); }
        public CLabel AddStartTextNormal(string Text) { return AddStartText(Text, false); }
        public CLabel AddStartTextNormal(CFormattedString Text) { return AddStartText(Text, false); }

        protected CLabel AddStartText(string Text, bool bBold)
        {
            CLabel Text1 = CCommon.CreateTextLabel(Text);
            Text1.FontSize = DefaultTextFontSize;
            if (bBold) { Text1.FontAttributes = FontAttributes.Bold; }
            AddStartView(Text1);
            return Text1;
        }

        /// <summary>
        /// Same as the string overload, for formatted text.
        /// </summary>
        protected CLabel AddStartText(CFormattedString Text, bool bBold)
        {
            CLabel Text1 = CCommon.CreateTextLabel(Text);
            Text1.FontSize = DefaultTextFontSize;
            if (bBold) { Text1.FontAttributes = FontAttributes.Bold; }
            AddStartView(Text1);
            return Text1;
        }

        public CStartButton AddStartButton(string Bezeichnung, T_StartAction StartAction, string IconID = null)
        {
            CStartButton Res;
            // An icon needs both a resource name and an assembly from the virtual hooks. With the
            // base hooks returning "" and null, any IconID hits the assertion and falls back to a
            // plain button.
            if (!string.IsNullOrEmpty(IconID))
            {
                string strResName = GetResName(IconID);
                Assembly res_Assembly = GetResAssembly();
                if (!string.IsNullOrEmpty(strResName) && res_Assembly != null)
                {
                    Res = new CStartButtonWithImage(Bezeichnung, StartAction, strResName, res_Assembly);
                    AddStartView(Res.GetMainView(null));
                    return Res;
                }
                else
                {
                    CObject.ASSERT(false);
                }
            }
            Res = new CStartButton(Bezeichnung, StartAction, null);
            AddStartView(Res.GetMainView(null));
            return Res;
        }

        public bool IsLastViewHorizontalLine()
        {
            return (GetLastStartViews() as CHorizontalLine) != null;
        }


        public void AddHorizontalLine()
        {
            AddStartView(new CHorizontalLine());
        }

        private void AddFlatView(View vw)
        {
            // Adds a leading line unless the list is empty or already ends in a line. Three flat
            // buttons in a row therefore give line, button, line, button, line, button, line.
            IView Last = GetLastStartViews();
            if (Last != null)
            {
                if ((Last as CHorizontalLine) == null)
                {
                    AddHorizontalLine();
                }
            }
            AddStartView(vw);
            // This line goes through AddStartView too, so it gets the margin like any start view.
            AddHorizontalLine();
        }

        public void AddFlatStartButton(string Bezeichnung, Action StartAction, Microsoft.Maui.Controls.ImageSource IconImageSrc = null, params CFlatStartButtonAction[] actions)
        {
            AddFlatStartButton(new CFormattedString(Bezeichnung), StartAction, IconImageSrc, actions);
        }

        public void AddFlatStartButton(CFormattedString Bezeichnung, Action StartAction, Microsoft.Maui.Controls.ImageSource IconImageSrc, params CFlatStartButtonAction[] actions)
        {
            CLabel lbl = new CLabel()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = DefaultButtonFontSize,
                BackgroundColor = Colors.Transparent,
                TextColor = MFColors.m_ColorForeground,
                FormattedText = Bezeichnung.m_FormattedString, 
            };

            // Without icon and action icons, the label alone is the tap target.
            if (IconImageSrc == null && actions.Length == 0)
            {
                AddFlatView(lbl);
                CCommon.AddTapGesture(lbl, StartAction);
            }
            else
            {
                Microsoft.Maui.Controls.Image ImgVw = null;
                if (IconImageSrc != null)
                {
                    ImgVw = new Microsoft.Maui.Controls.Image
                    {
                        BackgroundColor = Colors.Transparent,
                        WidthRequest = CCommon.DefaultIconSize,
                        HeightRequest = CCommon.DefaultIconSize,
                        Aspect = Aspect.AspectFit,
                        Source = IconImageSrc
                    };

                }
                // Spacing 20 separates the icon from the label.
                CStackLayout Sl = new CStackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Colors.Transparent,
                    Spacing = 20
                };
                if (ImgVw != null)
                {
                    Sl.Add(ImgVw);
                }

                Sl.Add(lbl);
                // The tap gesture sits on the icon and label row only.
                CCommon.AddTapGesture(Sl.GetMainView(), StartAction);
                if (actions != null && actions.Length > 0)
                {
                   
                    if (actions.Length != 0)
                    {
                        // The row is wrapped in an outer stack with spacing 0, and the action
                        // icons go into that outer stack. They are siblings of the tapped row, so
                        // tapping one runs only its own action.
                        CStackLayout SlThickness = new CStackLayout()
                        {
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            BackgroundColor = Colors.Transparent,
                            Spacing = 0
                        };
                        SlThickness.Add(Sl.GetMainView());
                        Sl = SlThickness;
                    }

                    foreach (CFlatStartButtonAction action in actions)
                    {
                        // Null entries in actions are skipped.
                        if (action != null)
                        {
                            Microsoft.Maui.Controls.Image ActImgVw = new Microsoft.Maui.Controls.Image
                            {
                                BackgroundColor = Colors.Transparent,
                                HorizontalOptions = LayoutOptions.End,
                                WidthRequest = CCommon.DefaultIconSize,
                                HeightRequest = CCommon.DefaultIconSize,
                                Aspect = Aspect.AspectFit,
                                Source = action.m_ImgSrc
                            };
                            CCommon.AddTapGesture(ActImgVw, action.m_Action);
                            Sl.Add(ActImgVw);
                        }
                    }
                }
                // The whole row, including the action icons, is framed by horizontal lines.
                AddFlatView(Sl.GetMainView());
            }
        }

        /// <summary>
        /// Requests a separator before the next start view.
        /// </summary>
        public void AddStartAbstand()
        {
            m_bStartAbstand = true;
        }

        /// <summary>
        /// Returns "" and null by default, which disables icon start buttons until a subclass
        /// overrides both.
        /// </summary>
        public virtual string GetResName(string IconID) { return ""; }
        public virtual Assembly GetResAssembly() { return null;  }

        public virtual int GetSeparatorHeight() { return 1; }

        public virtual void InitMargin(View vw)
        {
            vw.Margin = new Thickness(4, 4, 4, 4);
        }

        public Microsoft.Maui.Controls.ImageSource GetGlobalImage(string strImg)
        {
            // Looks up the image by name through the shared GetImageSourceFromName instance.
            return GetImageSourceFromName.Current.GetImageSource(strImg);
        }

        /// <summary>
        /// The three helpers below differ only in label; all use the same icon.
        /// </summary>
        public void AddFlatStartButton_JetztKonfigurieren(Action StartAction)
        {
            AddFlatStartButton("Jetzt Konfigurieren", StartAction, GetGlobalImage("aktualisieren_blueonwhite.png"));
        }

        public void AddFlatStartButton_JetztAktualisieren(Action StartAction)
        {
            AddFlatStartButton("Jetzt aktualisieren", StartAction, GetGlobalImage("aktualisieren_blueonwhite.png"));
        }

        public void AddFlatStartButton_JetztAendern(Action StartAction)
        {
            AddFlatStartButton("Jetzt ändern", StartAction, GetGlobalImage("aktualisieren_blueonwhite.png"));
        }
    }

    /// <summary>
    /// Appends start views to the stack layout passed in.
    /// </summary>
    public class PageWithStartButtonsStacklayoutHelper : PageWithStartButtonsHelper
    {
        internal CStackLayout m_Parent = null;
        public PageWithStartButtonsStacklayoutHelper(CStackLayout _sl)
        {
            m_Parent = _sl;
        }

        public override void AddToStartViews(View vw)
        {
            m_Parent.Add(vw);
        }

        public override IView GetLastStartViews()
        {
            // Returns null for an empty layout, so the first flat button gets no leading line.
            if (m_Parent.Count == 0) { return null; }
            return m_Parent[m_Parent.Count-1];
        }
    }

 
}
