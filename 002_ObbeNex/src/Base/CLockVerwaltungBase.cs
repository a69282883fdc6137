/*
 * Provides locking per key. CLockVerwaltungBase keeps one semaphore of count one per key, created
 * on first use. TryLock tries to acquire it in its constructor and releases it in Dispose, for use
 * in a using block. An empty key needs no lock and always succeeds, and a failed attempt after the
 * wait yields the key followed by the configured message.
 */
namespace ObbeNex.Base
{

    public class TryLock : IDisposable
    {
        public bool HasLock { get; private set; }
        public string m_Fehlermeldung;
        private CLockVerwaltungBase m_Verwaltung;
        private string m_Key;
        /// <summary>
        /// When the lock is not acquired, HasLock is false and m_Fehlermeldung holds the message;
        /// with an empty key the message stays null.
        /// </summary>
        public TryLock(CLockVerwaltungBase _Verwaltung, string _Key)
        {
            m_Verwaltung = _Verwaltung;
            m_Key = _Key;
            if (String.IsNullOrEmpty(m_Key))
            {
                HasLock = true;  // gewünschte Funktion bernötigt keinen Lock.
            }
            else
            {
                HasLock = m_Verwaltung.TryAquireLock(m_Key, out m_Fehlermeldung);
            }
        }

        /// <summary>
        /// Releases only while HasLock is set and then clears it, so a second Dispose does nothing.
        /// </summary>
        public void Dispose()
        {
            if (HasLock)
            {
                if (String.IsNullOrEmpty(m_Key) == false)
                {
                    m_Verwaltung.ReleaseLock(m_Key);
                }
                HasLock = false;
            }
        }
    }

    public class CLockVerwaltungBase
    {
        Dictionary<string, Semaphore> m_Semaphoren = new Dictionary<string, Semaphore>();

        string m_LockMessage;
        public const Int32 m_TryLockWait = 100;

        public CLockVerwaltungBase(string _LockMessage)
        {
            m_LockMessage = _LockMessage;
        }
        /// <summary>
        /// Locking the dictionary makes concurrent first requests for one key share the same
        /// semaphore.
        /// </summary>
        private Semaphore GetSemaphore(string Key)
        {
            lock (m_Semaphoren)
            {
                Semaphore OSemaphore;
                if (m_Semaphoren.TryGetValue(Key, out OSemaphore) == false)
                {
                    OSemaphore = new Semaphore(1, 1);
                    m_Semaphoren.Add(Key, OSemaphore);
                }
                return OSemaphore;
            }
        }
        /// <summary>
        /// Waits up to 100 milliseconds; true means the caller holds the key until ReleaseLock.
        /// </summary>
        public virtual bool TryAquireLock(string Key)
        {
            Semaphore OSemaphore = GetSemaphore(Key);
            return OSemaphore.WaitOne(m_TryLockWait);
        }

        public Boolean TryAquireLock(string Key, out string Message)
        {
            Message = "";
            if (String.IsNullOrEmpty(Key))  // gewünschte Funktion bernötigt keinen Lock.
            {
                return true;  
            }
            if (TryAquireLock(Key))
            {
                return true;
            }
            Message = Key + " " + m_LockMessage;
            return false;
        }

        /// <summary>
        /// Releasing a semaphore already at its maximum count of 1 throws, and that exception is
        /// caught here and ignored.
        /// </summary>
        public virtual void ReleaseLock(string Key)
        {
            if (String.IsNullOrEmpty(Key))  // gewünschte Funktion bernötigt keinen Lock.
            {
                return;
            }
            try
            { 
                Semaphore OSemaphore = GetSemaphore(Key);
                OSemaphore.Release();
                // The semaphore stays in the map: a thread that waits on it gets the lock, and a
                // later request of this key must wait on the same semaphore.
            }
            catch(Exception ee)
            {
                String Message = ee.Message;
            }
        }
    }
}
