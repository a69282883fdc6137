/*
 * Hook to handle the call-list view when the app is started from its widget.
 */
namespace PelbeRen.Anrufmonitor.DocView
{
	public interface IAnruflistenWidgetStartApplicationWithData
	{
		void BehandleAnruflistenStart(CAnruflisteView pg);
	}
}
