/*
 * Declares a data source that reports two strings and loads asynchronously with a success result.
 */
using ObbeNex.Base;

namespace ObbeNex.DocView
{
    public interface IStammdatenBase
    {
        string GetDatenstand();
        string GetResourceName();
        Task<CSuccessResult> LadeStammdaten();
    }
}
