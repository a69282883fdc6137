using ObbeNex.Base;
using Microsoft.Maui.ApplicationModel;
using System;

namespace ObbeNex.DocView
{
    /// <summary>
    /// Item whose tap composes an email to the value via CEmail.Sende, with the parent page passed
    /// along.
    /// </summary>
    public class CFrameContent_ActionListItem_EMail : CFrameContent_ActionListItem
    {
        //===============================================================================
        public CFrameContent_ActionListItem_EMail(Pages.PageBaseWithProgress _Parent, string _Title, string _Bez) : base(_Title, _Bez, null, false)
        {
            m_Parent = _Parent;
            m_Action = SendMail;
        }

        private Pages.PageBaseWithProgress m_Parent;

        //===============================================================================
        async private void SendMail()
        {
            var em = new ObbeNex.Base.CEmail()
            {
                m_Recipient = this.m_Bez
            };

            await em.Sende(m_Parent);
        }
    }
}
