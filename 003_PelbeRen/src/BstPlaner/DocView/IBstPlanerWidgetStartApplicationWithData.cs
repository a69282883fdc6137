/*
 * Hook to handle the BstPlaner view when the app is started from its widget.
 */
namespace PelbeRen.BstPlaner.DocView
{
	public interface IBstPlanerWidgetStartApplicationWithData
	{
		void BehandleBstPlanerStart(CBstPlanerView pg);
	}
}
