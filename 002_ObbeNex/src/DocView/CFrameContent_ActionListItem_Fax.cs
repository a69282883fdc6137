namespace ObbeNex.DocView
{
    /// <summary>
    /// Item titled "Fax" that shows the number and has no tap action.
    /// </summary>
    public class CFrameContent_ActionListItem_Fax : CFrameContent_ActionListItem
    {
        //===============================================================================
        public CFrameContent_ActionListItem_Fax(string _Bez) : base("Fax", _Bez, null, false)
        {
        }
    }
}
