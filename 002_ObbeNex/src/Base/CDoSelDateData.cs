/*
 * Holds the selection start, selection end and current date of a month grid control, each built as
 * a new T_Datum from the control's field.
 */
namespace ObbeNex.Base
{
    public class CDoSelDateData
    {
        public T_Datum m_SelectionStart;
        public T_Datum m_SelectionEnde;
        public T_Datum m_CurrentDatum;
        public CDoSelDateData(CMonthGridBaseCtrlBase Ctrl)
        {
            m_SelectionStart = new T_Datum(Ctrl.m_SelectionStart);
            m_SelectionEnde = new T_Datum(Ctrl.m_SelectionEnde);
            m_CurrentDatum = new T_Datum(Ctrl.m_CurrentDatum);
        }
    }
}
