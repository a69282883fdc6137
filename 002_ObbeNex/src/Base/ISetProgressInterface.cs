/*
 * Declares progress reporting either as a bare message or as current of count with text.
 */
using ObbeNex.DataTemplates;

namespace ObbeNex.Base
{
    public interface ISetProgressInterface
    {
        void SetProgressIndeterminate(string MsgText);
        void SetProgress(double Current, double Count, string strProgressText);
    }
}
