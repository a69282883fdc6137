/*
 * Base class for the calculation sub pages. It holds the item list, the Posten name and the title,
 * and it builds page content by calling PreAddArrayFrameContent, then AddFrameContent once per
 * item in list order, then PostAddArrayFrameContent. AddArrayFrameContent is public so another
 * page can append the same content to its own list, as the material-variant page does. The main
 * Posten page uses HasData to decide whether a calculation row opens the page.
 */
using System.Collections.Generic;
using System.Windows;

using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;

using PelbeRen.Posten.XMLElement;
 
namespace PelbeRen.Posten.Pages
{
    public abstract class PagePostenContent_KalkSubArrayBase<T> : CContentView
    {
        protected List<T> m_Array;
        protected string m_PostenName;
        protected string m_Titel;

        protected abstract void AddFrameContent(List<CFrameContent> content, T Item);

        public PagePostenContent_KalkSubArrayBase(string _PostenName, string _Titel, List<T> _Array)
        {
            m_Array = _Array;
            m_Titel = _Titel;
            m_PostenName = _PostenName;
        }

        public virtual bool HasData()
        {
            // An empty list means no data; subclasses may override this.
            return m_Array.Count > 0;
        }

        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            AddArrayFrameContent(content);
        }

        protected virtual void PreAddArrayFrameContent(List<CFrameContent> content) { }

        protected virtual void PostAddArrayFrameContent(List<CFrameContent> content) { }

        public void AddArrayFrameContent(List<CFrameContent> content)
        {
            PreAddArrayFrameContent(content);

            foreach (var item in m_Array)
            {
                AddFrameContent(content, item);
            }

            PostAddArrayFrameContent(content);
        }

        public override string GetPageSubTitle()
        {
            // The subtitle joins name and title with a space, for example name X and title
            // "Maschinen" give "X Maschinen".
            return string.Format("{0} {1}", m_PostenName, m_Titel);
        }
    }
}
