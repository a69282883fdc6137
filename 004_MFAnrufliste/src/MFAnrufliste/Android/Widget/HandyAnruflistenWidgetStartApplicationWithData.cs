/*
 * Takes the reference data of a tapped widget row into the app. When the started page is a
 * CAnruflisteHandyView, that data goes to its GoTo; BehandleStart ignores every other page type.
 */
using MFAnrufliste.DocView;
using Microsoft.Maui.Controls;
using PlattformSpecific.Android.Widgets;
using PlattformSpecific.Base;

namespace MFAnrufliste.Android.Widget
{
    public class HandyAnruflistenWidgetStartApplicationWithData
        : CStartApplicationWithData_FromListViewWidget<HandyAnruflistenWidgetListViewProvider>
        , IAnruflistenHandyWidgetStartApplicationWithData
    {
        public override void BehandleStart(ContentPage pg)
        {
            if (pg is CAnruflisteHandyView)
                (pg as CAnruflisteHandyView).GoTo(m_ItemRefData);
        }

        public void BehandleAnruflistenHandyStart(CAnruflisteHandyView pg)
        {
            pg.GoTo(m_ItemRefData);
        }
    }
}
