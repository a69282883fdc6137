/*
 * Lets an async action run once per burst of taps: a call that arrives while the flag is set,
 * including the 500 ms after the previous action finished, is dropped with a debug trace.
 */
using Debug = System.Diagnostics.Debug;

namespace ObbeNex.Base
{
    public class CVerhindereMultiTap
    {
        private bool m_bExecuteTap = false;
        public async void Execute(BindableObject Parent, Func<Task> value)
        {
            if (m_bExecuteTap)
            {
                CObject.TraceDebug("Doubletap detected.");
                return;
            }
            m_bExecuteTap = true;
            if (value != null)
            {
                await value();
            }
            Parent.Dispatcher.DispatchDelayed(TimeSpan.FromMilliseconds(500),
                        () =>
                        {
                            m_bExecuteTap = false;
                        });
        }

    }

}
