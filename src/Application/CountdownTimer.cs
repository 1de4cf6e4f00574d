namespace zalsaRel.SignInApp.WebApp.Application
{
    /// <summary>
    /// Raises OnElapsed once, the given number of milliseconds after Start.
    /// </summary>
    public sealed class CountdownTimer : IDisposable
    {
        private readonly System.Timers.Timer _timer;

        public event Action OnElapsed;

        public CountdownTimer(int milliseconds)
        {
            _timer = new System.Timers.Timer(milliseconds) { AutoReset = false };
            _timer.Elapsed += (_, _) => OnElapsed?.Invoke();
        }

        public void Start() => _timer.Start();

        public void Dispose() => _timer.Dispose();
    }
}
