/*
 * Hook to handle the appointment view when the app is started from its widget.
 */
namespace PelbeRen.Termine.DocView
{
	public interface ITerminWidgetStartApplicationWithData
	{
		void BehandleTerminStart(CTerminView pg);
	}
}
