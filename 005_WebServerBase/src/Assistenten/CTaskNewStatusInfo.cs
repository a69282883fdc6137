/*
 * Holds a task together with a status and an error message, so the status change can be applied to
 * the task later by calling SetTaskStatusNow.
 */
using WebServerBase.Datenaktualisierung;

namespace WebServerBase.Assistenten
{
    public class CTaskNewStatusInfo
    {
        public T_DatenaktualisierungStatus m_Status;
        public string m_Fehlermeldung;
        public CDatenaktualisierungBase m_DatenaktualisierungTask;

        public CTaskNewStatusInfo(CDatenaktualisierungBase _DatenaktualisierungTask, T_DatenaktualisierungStatus _Status, string _Fehlermeldung)
        {
            m_DatenaktualisierungTask = _DatenaktualisierungTask;
            m_Status = _Status;
            m_Fehlermeldung = _Fehlermeldung;
        }

        public void SetTaskStatusNow()
        {
            // Hands the stored status and message to the task in a single call.
            m_DatenaktualisierungTask.SetTaskStatusNow(m_Status, m_Fehlermeldung);
        }
    }
}
