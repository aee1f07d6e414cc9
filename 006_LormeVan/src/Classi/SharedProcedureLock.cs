using System;
using System.Threading;

namespace LormeVan.Classi
{
	// Lock cross-processo su mutex Windows: un solo chiamante alla volta
	// attraversa la sezione critica. Il tentativo di acquisizione non attende.
	public sealed class SharedProcedureLock : IDisposable
	{
		private readonly Mutex _mutex;
		private readonly bool _hasHandle;

		public bool HasHandle { get { return _hasHandle; } }

		/// <summary>
		/// The mutex name sets the scope; a "Global\" prefix extends it across sessions on the
		/// machine.
		/// </summary>
		public SharedProcedureLock(string mutexName)
		{
			bool createdNew;
			_mutex = new Mutex(false, mutexName, out createdNew);
			try
			{
				// A zero timeout means the lock is taken only if it is free at once; callers must
				// check HasHandle.
				_hasHandle = _mutex.WaitOne(0, false);
			}
			catch(AbandonedMutexException)
			{
				// L'owner precedente e' morto senza rilasciare: il mutex
				// passa comunque a noi.
				_hasHandle = true;
			}
		}

		public void Dispose()
		{
			if(_hasHandle)
			{
				try
				{
					_mutex.ReleaseMutex();
				}
				catch
				{
					// Il rilascio puo' fallire; non c'e' nulla da recuperare.
				}
			}
			// The handle is always closed, and the mutex is released only if this instance owns
			// it.
			_mutex.Dispose();
		}
	}
}
