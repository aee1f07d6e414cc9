/*
 * Tries once, without waiting, to take a named mutex; HasHandle records success, and Dispose
 * releases the mutex only in that case.
 */
using System;
using System.Threading;

namespace SyviVel.Classi {
    public sealed class SharedProcedureLock : IDisposable {
        readonly Mutex _mutex;
        public bool HasHandle { get; }
        public SharedProcedureLock(string mutexName) {
            bool created;
            _mutex=new Mutex(false,mutexName,out created);
            // An abandoned mutex still passes ownership to this thread, so it counts as acquired.
            try { HasHandle=_mutex.WaitOne(0,false); }
            catch(AbandonedMutexException) { HasHandle=true; }
        }
        public void Dispose() {
            if(HasHandle) {
                try { _mutex.ReleaseMutex(); } catch { }
            }
            _mutex.Dispose();
        }
    }
}
