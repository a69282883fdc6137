/*
 * Hands out one lock object per string key, created on first request under a global lock so that
 * concurrent callers with the same key share one object. Entries are never removed.
 */
namespace ObbeNex.Base
{
    public class CStaticLockObjectHelper
    {
        static IDictionary<string, object> LockObjects = new Dictionary<string, object>();
        static object _lock = new object();

        public static object GetStaticLockObject(string Key)
        {
            lock (_lock)
            {
                if (! LockObjects.TryGetValue( Key, out object? o))
                {
                    o = new object();
                    LockObjects.Add(Key, o);
                }
                return o;
            }               
        }
    }
}
