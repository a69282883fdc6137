/*
 * Weather list view that passes each executed item to its owning page; if no page is set, nothing
 * happens.
 */
using ObbeNex.Controls;

namespace FenveLio.Wetter
{
    public class MFWetterListView : MFListView<WetterItem>
    {
        private PageWetter m_PageWetter;

        public MFWetterListView(PageWetter _PageWetter)
        {
            m_PageWetter = _PageWetter;
        }

        protected override void Execute(WetterItem Item)
        {
            m_PageWetter?.Execute(Item);
        }
    }
}
