// Stand-in for the control system's Crestron.SimplSharp library, which no registry serves: only the
// members that the module calls, handed on to .NET's own threading types.
using System.Threading;

namespace Crestron.SimplSharp
{
    public class CCriticalSection
    {
    }

    public class CEvent : EventWaitHandle
    {
        public CEvent() : base( false, EventResetMode.AutoReset ) {}

        public bool Wait( int timeOutInMs ) { return WaitOne( timeOutInMs ); }
    }

    public class CMutex
    {
        readonly Mutex m_Mutex = new Mutex();

        public void Close() { m_Mutex.Close(); }
        public void ReleaseMutex() { m_Mutex.ReleaseMutex(); }
        public bool WaitForMutex() { return m_Mutex.WaitOne(); }
    }
}
