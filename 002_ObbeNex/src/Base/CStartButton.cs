/*
 * Builds a tappable start tile: a rounded frame that holds either a caption label or content
 * supplied by the caller, plus a tap gesture that runs a stored action when the optional enabled
 * check passes. GetMainView builds the view once and caches it, so CreateMainView, which
 * subclasses override to change the layout, runs at most once per instance through that path. The
 * caption can be changed later through m_Bezeichnung, which pushes the new text into the label
 * once the label exists. CStartButtonWithImage replaces the frame with a horizontal row of an
 * embedded-resource icon and the label.
 */
using ObbeNex.Controls;
using Microsoft.Maui.Controls;
using System.Reflection;
using ObbeNex.Pages;

namespace ObbeNex.Base
{
    public class CStartButton
    {
        private string m_Bezeichnung_H;
        public string m_Bezeichnung { 
            get{ return m_Bezeichnung_H; } 
            // Before the view is built m_Label is null, so only the backing field changes.
            // CreateLabel reads that field later, so a change made early still shows.
            set
            {
                m_Bezeichnung_H = value;
                if( m_Label != null )
                {
                    m_Label.Text = m_Bezeichnung_H;
                }
            }
        }
        public CLabel? m_Label;
        public CFrame? m_MainFrame;
        public View? m_OtherMainContent;
        protected T_StartAction m_StartAction;
        protected Func<bool>? m_IsCurrentlyEnabled;
        /// <summary>
        /// This is static, so a change affects the label text and frame border of every tile built
        /// afterwards, not of tiles already built.
        /// </summary>
        public static Microsoft.Maui.Graphics.Color FGColor = MFColors.m_MFBlau;
        private View? m_MainView;
        public CStartButton( string _Bezeichnung, T_StartAction _StartAction = null, Func<bool>? _IsCurrentlyEnabled = null ) 
        { 
            m_Bezeichnung_H = _Bezeichnung;
            m_StartAction = _StartAction;
            m_IsCurrentlyEnabled = _IsCurrentlyEnabled;
        }
        protected virtual int GetFramePadding()
        {
            return PageWithStartButtonsHelper.DefaultFramePadding;
        }
        protected virtual int GetFontSize()
        {
            return PageWithStartButtonsHelper.DefaultButtonFontSize;
        }
        protected virtual CLabel CreateLabel( )
        {
            CLabel Label = CCommon.CreateLabel(m_Bezeichnung_H);
            Label.LineBreakMode = LineBreakMode.WordWrap;
            Label.FontSize = GetFontSize();
            Label.TextColor = FGColor;
            Label.HorizontalOptions = LayoutOptions.CenterAndExpand;
            Label.HorizontalTextAlignment = TextAlignment.Center;
            return Label;
        }
        public virtual View CreateMainView(View? OtherMainContent)
        {
            // The label is created even when OtherMainContent replaces it as the frame content, so
            // setting m_Bezeichnung can still update it.
            m_Label = CreateLabel();
            m_OtherMainContent = OtherMainContent;
            m_MainFrame = new CFrame
            {
                Content = OtherMainContent != null ? OtherMainContent : m_Label, 
                BorderColor = FGColor, 
                BackgroundColor = MFColors.m_ColorWindowBackground,
                CornerRadius = 5,
                Padding = GetFramePadding()
            };
            if (Device.RuntimePlatform == "Android")
            {
                m_MainFrame.HasShadow = true;
            }
            else
            {
                m_MainFrame.HasShadow = false;
            }
            return m_MainFrame;
        }
        public virtual View GetMainView(View? OtherMainContent = null)
        {
            // Only the first call builds the view and attaches the tap handler. On later calls
            // OtherMainContent is ignored and the cached view is returned.
            if (m_MainView == null)
            {
                m_MainView = CreateMainView(OtherMainContent);
                CCommon.AddTapGesture(m_MainView,OnStartAction, m_IsCurrentlyEnabled);
            }
            return m_MainView;
        }

        protected virtual void OnStartAction()
        {
            // The enabled check runs again at tap time, so a tile whose condition has become false
            // does nothing. With no check supplied, the action runs whenever one is set.
            if (m_IsCurrentlyEnabled == null || m_IsCurrentlyEnabled.Invoke())
            {
                m_StartAction?.Invoke();
            }
        }
    }

    public class CStartButtonWithImage : CStartButton
    {
        private Image? m_Image;
        string m_ResName;
        Assembly? m_Assembly;
        public CStartButtonWithImage(string Bezeichnung, T_StartAction _StartAction, string _ResName, Assembly? _Assembly) : base(Bezeichnung, _StartAction)
        {
            m_ResName = _ResName;
            m_Assembly = _Assembly;
        }
        public override View CreateMainView(View? OtherMainContent)
        {
            // The base call creates m_Label, which is then realigned to the left beside the icon.
            // The view returned is the horizontal stack, not the frame built by the base.
            base.CreateMainView(OtherMainContent);
            m_Label.HorizontalOptions = LayoutOptions.StartAndExpand;
            m_Label.HorizontalTextAlignment = TextAlignment.Start;
            m_Label.VerticalOptions = LayoutOptions.Center;
            m_Image = new Image()
            {

                WidthRequest = CCommon.DefaultIconSize,
                HeightRequest = CCommon.DefaultIconSize,
                Aspect = Aspect.AspectFit,
                Source = ImageSource.FromResource(m_ResName, m_Assembly)
            };
            CStackLayout hStack = new CStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 20
            };
            hStack.Add(m_Image, m_Label);
            return hStack.GetMainView();
        }
    }
}
