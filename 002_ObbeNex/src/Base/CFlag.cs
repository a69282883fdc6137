/*
 * A counting flag: each SetFlag raises the count, each ReleaseFlag lowers it, and GetFlag stays
 * true until the releases match the sets.
 */
namespace ObbeNex.Base;

public class CFlag
{
    private Boolean CurState;
    private Int32 Count;

    public CFlag()
    {
        CurState = false;
        Count = 0;
    }

    public void SetFlag()
    {
        CurState = true;
        Count++;
    }

    public void ReleaseFlag()
    {
        // For example, two SetFlag calls need two ReleaseFlag calls before the state goes back to
        // false.
        CObject.ASSERT(Count > 0);
        Count--;
        if (Count == 0)
        {
            CurState = false;
        }
    }

    public Boolean GetFlag()
    {
        return CurState;
    }


}
