/*
 * Hook to handle the internal-mail view when the app is started from its widget.
 */
namespace PelbeRen.InterneMail.DocView
{
	public interface IInterneMailWidgetStartApplicationWithData
	{
		void BehandleInterneMailStart(CInterneMailView pg);
	}
}
