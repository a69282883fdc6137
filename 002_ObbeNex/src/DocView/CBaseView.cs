/*
 * Base page for document views; its constructor sets m_bHasShortcutPageSchliessen to true.
 */
namespace ObbeNex.DocView
{
    public class CBaseView : Pages.PageBaseWithProgress
    {
        public CBaseView()
        {
            m_bHasShortcutPageSchliessen = true;
        }
    }
}
