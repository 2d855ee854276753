using System;
using System.Threading;

namespace PrinoZa.Utils
{
    /// <summary>
    /// Runs its callback after dueTime ms, then every period ms, until it is disposed.
    /// </summary>
    public class AsyncTimer : IDisposable
    {
        private readonly Timer _timer;

        public AsyncTimer(Action callback, int dueTime, int period)
        {
            _timer = new Timer(state => callback(), null, dueTime, period);
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
