using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using System;

namespace ObbeNex.DocView
{
    /// <summary>
    /// Base frame tied to a parent page. Subclasses offer actions through AddOptionActions. When
    /// the container is built, an option button is added only if that list is non-empty. Tapping
    /// the button builds the list again, lets the user pick one action and runs it. OnShow and
    /// OnHide are empty hooks.
    /// </summary>
    public abstract class CFrameContent : Controls.CDialogFrame
    {
        //===============================================================================
        public CFrameContent(Pages.PageBaseWithProgress _Parent, string _FrameTitle = "") : base(_FrameTitle)
        {
            m_ParentPage = _Parent;
        }

        protected Pages.PageBaseWithProgress m_ParentPage;

        //===============================================================================
        protected virtual void AddOptionActions(List<Base.CAction> Liste)
        {
        }

        protected Command CreateCommand_ShowPage(Pages.PageBaseWithProgress page)
        {
            return new Command(async () =>
            {
                // Navigation runs on m_ParentPage, the page passed to the constructor, not on the
                // page being shown.
                await m_ParentPage.StartNewPage(page);
            });
        }

        protected virtual View CreateShowOptionView()
        {
            var img = Base.CCommon.CreateOptionButton(); 
            img.Command = new Command(() => ShowOptions());
            return img;
        }

        public override Controls.CStackLayout CreateMainContainer()
        {
            Controls.CStackLayout ll = base.CreateMainContainer();

            List<Base.CAction> Liste = new List<Base.CAction>();
            // This list only decides whether the option button appears; ShowOptions builds a fresh
            // list at tap time.
            AddOptionActions(Liste);

            if (Liste != null && Liste.Count > 0)
            {
                ll.Add(CreateShowOptionView());
            }

            return ll;
        }

            private async void ShowOptions()
            {
                List<Base.CAction> Liste = new List<Base.CAction>();
                AddOptionActions(Liste);

                Base.CAction Result = await Base.CAction.SelectAction(Liste, m_ParentPage, "Option");
                // A null result means nothing was chosen, and no action runs.
                if (Result != null)
                {
                    Result.DoAction(null);
                }
            }

        //===============================================================================
        public virtual void OnShow()
        {
        }

        //===============================================================================
        public virtual void OnHide()
        {
        }
    }
}
