namespace ObbeNex.DocView
{
    public class CFrameContent_ActionListItem_Internet : CFrameContent_ActionListItem_DeviceUri
    {
        //===============================================================================
        public CFrameContent_ActionListItem_Internet(string _Title, string _Bez) : base(_Title, _Bez, "")
        {
        }

            //===============================================================================
            protected override string GetBezForUri()
            {
                if (m_Bez.Contains("://"))
                {
                    return m_Bez;
                }
                return "http://" + m_Bez;
            }
    }
}
