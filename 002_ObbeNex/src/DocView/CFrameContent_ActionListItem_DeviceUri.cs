using System;

namespace ObbeNex.DocView
{
    /// <summary>
    /// Item whose tap builds a "scheme:value" URI and opens it with the system browser launcher;
    /// with an empty scheme, the value itself is used as the URI.
    /// </summary>
    public class CFrameContent_ActionListItem_DeviceUri : CFrameContent_ActionListItem
    {
        private string m_Befehl;

        //===============================================================================
        public CFrameContent_ActionListItem_DeviceUri(string _Title, string _Bez, string _Befehl) : base(_Title, _Bez, null, false)
        {
            m_Befehl = _Befehl;

            m_Action = OpenUri;
        }

        //===============================================================================
        protected virtual void OpenUri()
        {
            try
            {
                string strUri = BuildUri();
                Uri newUri = new Uri(strUri);
                // OpenAsync is not awaited. A value that does not parse as a Uri throws in the
                // constructor and ends in the catch, so the tap does nothing.
                Browser.OpenAsync(newUri, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
            }
        }

        //===============================================================================
        protected virtual string GetBezForUri()
        {
            return m_Bez;
        }

        //===============================================================================
        protected virtual string BuildUri()
        {
            if (String.IsNullOrEmpty(m_Befehl))
            {
                return GetBezForUri();
            }
            // Example: scheme "tel" and value "0123 45" give "tel:0123 45".
            return String.Format("{0}:{1}", m_Befehl, GetBezForUri());
        }
    }
}
