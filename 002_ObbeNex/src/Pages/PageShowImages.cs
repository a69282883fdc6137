/*
 * An abstract page that shows one image at a time in a zoomable ImageWithZoom, with a footer of
 * previous and next buttons around an "n / count" label. Subclasses supply the image stream
 * through GetImage and the number of images through GetImageCount. The page passes itself to the
 * ImageWithZoom constructor and implements the paint-related IPageShowImages methods as no-ops.
 * Button presses move m_CurIndex within 0 to count-1, and UpdateCurPage then refreshes the label
 * and button colors and reloads the image.
 */
using System.IO;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using ObbeNex;
using ObbeNex.DocView;
using ObbeNex.Controls;
using ObbeNex.Base;
using SkiaSharp.Views.Maui;
using SkiaSharp;
using static ObbeNex.Controls.ImageWithZoom;

namespace ObbeNex.Pages
{
    public abstract class PageShowImages : CView, IPageShowImages
    {
        /// <summary>
        /// The zero-based index of the image shown; anyone can read it, but only this class and
        /// subclasses can set it.
        /// </summary>
        public int m_CurIndex { get; protected set; } = 0;
        protected ImageWithZoom m_Image;
        CShortcutImage m_ButtonLast, m_ButtonNext;
        CLabel m_LabelCurPage;
        CStackLayout m_Footer;

        public PageShowImages(CDocument _Doc = null) : base(_Doc)
        {
            m_ButtonLast = CCommon.CreateShortcutImage("links.png");
            m_ButtonLast.Command = new Command(() =>
                {
                    OnButtonClicked(false);
                });
            m_ButtonNext = CCommon.CreateShortcutImage("rechts.png");
            m_ButtonNext.Command = new Command(() =>
                {
                    OnButtonClicked(true);
                });

            m_LabelCurPage = CCommon.CreateLabel("");
            m_LabelCurPage.HorizontalOptions = LayoutOptions.CenterAndExpand;
            m_LabelCurPage.VerticalOptions = LayoutOptions.Center;

            m_Image = new ImageWithZoom(this);

            // Moving the image is turned off before the control is placed on the page.
            m_Image.m_bSupportMove = false;

            // The footer starts hidden; AddContentNow shows it only when NeedShowPageNumber
            // returns true.
            m_Footer = new CStackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };

            m_Footer.Add(m_ButtonLast, m_LabelCurPage, m_ButtonNext);
        }

        public abstract Stream GetImage();

        // Wenn GetImageCount() == 1 ist, dann werden die Navigationsbuttons nicht angezeigt
        public virtual int GetImageCount()
        {
            return 1;
        }

        public virtual bool NeedShowPageNumber()
        {
            return false;
        }

        public virtual void OnZoomChanged()
        {
        }

        public void AddContentNow(CStackLayout Parent)
        {
            // The touch effect is detached before the image is added to Parent and attached again
            // only after the footer has been added.
            m_Image.RemoveTouchEffekt();
            Parent.Add(m_Image);

            m_Footer.IsVisible = NeedShowPageNumber();
            Parent.Add(m_Footer.GetMainView());

            m_Image.AddTouchEffekt();
        }

        protected override void AddContent(bool bIsHoriz, CStackLayout Parent)
        {
            AddContentNow(Parent);
        }

        /// <summary>
        /// Moves the index within its bounds. With 3 images at index 2, "next" returns without a
        /// change, and at index 0, "previous" returns. Only an actual change reaches UpdateCurPage.
        /// </summary>
        public void OnButtonClicked(bool bIncr)
        {
            if (bIncr)
            {
                if (m_CurIndex + 1 >= GetImageCount())
                    return;
                m_CurIndex++;
            }
            else
            {
                if (m_CurIndex - 1 < 0)
                    return;
                m_CurIndex--;
            }
            UpdateCurPage();
        }

        public void UpdateCurPage()
        {
            int iCount = GetImageCount();
            // The label shows a one-based position; for example, index 1 of 3 images reads "2 /
            // 3".
            m_LabelCurPage.Text = $"{(m_CurIndex + 1)} / {(iCount)}";

            // Both buttons are hidden when there are fewer than two images. A button turns gray at
            // its own end of the range: at index 0 the previous button is gray, and at index
            // count-1 the next button is gray.
            m_ButtonLast.IsVisible = iCount >= 2;
            m_ButtonNext.IsVisible = iCount >= 2;
            m_ButtonLast.BackgroundColor = m_CurIndex > 0 ? MFColors.m_MFBlau : Colors.Gray;
            m_ButtonNext.BackgroundColor = m_CurIndex < iCount - 1 ? MFColors.m_MFBlau : Colors.Gray;

            m_Image.Reload(true);
        }

        public virtual string GetTextLadeBild()
        {
            return "Lade Bild";
        }

        public virtual void SetModified(bool bModified = true)
        {
        }

        public int GetCurIndex()
        {
            return m_CurIndex;
        }

        protected override void AfterLoadData_UITask()
        {
            base.AfterLoadData_UITask();
            // When page numbers are not needed, UpdateCurPage is not called here, so the label and
            // buttons keep their initial state.
            if (NeedShowPageNumber())
                UpdateCurPage();
        }

        public bool SpecialPaintCanvas(SKPaintSurfaceEventArgs args, ImageWithZoom ParentImage)
        {
            return false;
        }

        public void PostDrawImage(SKPaintSurfaceEventArgs args, ImageWithZoom ParentImage)
        {
        }

        public void PostProcessImage(ref SKImage img)
        {
        }

        public SKPaint GetSKPaintForDrawImage()
        {
            return null;
        }
    }
}
