/*
 * Implements the progress interface with methods that accept every call and do nothing.
 */
namespace ObbeNex.Base
{
    public class CSetProgressInterfaceSilent : ISetProgressInterface
    {
        public void SetProgress(double Current, double Count, String strProgressText)
        {
        }
        public void SetProgressIndeterminate(string MsgText)
        {
        }
    }
}
