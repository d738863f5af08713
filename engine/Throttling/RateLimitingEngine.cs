using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ZALBEFEN.DataSync.Throttling
{
    /// <summary>
    /// Holds callers back so that no more than maxRate units are used per window. With bursting
    /// the whole allowance may be used at once, and a call then waits until the oldest use leaves
    /// the window; without it the uses are spread evenly, one every 1/RatePerSecond seconds.
    /// A maxRate of 0 or less never throttles.
    /// </summary>
    public class RateLimitingEngine
    {
        private readonly object _lock = new object();
        private readonly Queue<KeyValuePair<DateTime, double>> _used = new Queue<KeyValuePair<DateTime, double>>();
        private DateTime _nextAllowed = DateTime.MinValue;

        public RateLimitingEngine(double maxRate, RateTimeWindow window, int units, bool allowBursting)
        {
            MaxRate = maxRate;
            RateWindow = window;
            Units = units < 1 ? 1 : units;
            AllowBursting = allowBursting;
        }

        public double MaxRate { get; private set; }
        public RateTimeWindow RateWindow { get; private set; }
        public int Units { get; private set; }
        public bool AllowBursting { get; private set; }

        public TimeSpan Window
        {
            get
            {
                switch (RateWindow)
                {
                    case RateTimeWindow.Minute: return TimeSpan.FromMinutes(Units);
                    case RateTimeWindow.Hour: return TimeSpan.FromHours(Units);
                    case RateTimeWindow.Day: return TimeSpan.FromDays(Units);
                    default: return TimeSpan.FromSeconds(Units);
                }
            }
        }

        public double RatePerSecond { get { return MaxRate / Window.TotalSeconds; } }

        /// <summary>
        /// True when the last Increment had to wait, for LastThrottleDuration.
        /// </summary>
        public bool LastThrottled { get; private set; }
        public TimeSpan LastThrottleDuration { get; private set; }

        public void Increment(CancellationToken token)
        {
            Increment(1, token);
        }

        /// <summary>
        /// Uses amount units, first waiting as long as the limit requires. A cancelled token ends
        /// the wait early.
        /// </summary>
        public void Increment(double amount, CancellationToken token)
        {
            TimeSpan wait = TimeSpan.Zero;
            if (MaxRate > 0)
            {
                lock (_lock)
                {
                    DateTime now = DateTime.UtcNow;
                    if (AllowBursting)
                    {
                        // Drop the uses that left the window, then wait until enough of the
                        // oldest ones leave to make room for this amount.
                        while (_used.Count > 0 && _used.Peek().Key <= now - Window) _used.Dequeue();
                        double total = _used.Sum(u => u.Value);
                        DateTime start = now;
                        foreach (var u in _used)
                        {
                            if (total + amount <= MaxRate) break;
                            total -= u.Value;
                            start = u.Key + Window;
                        }
                        wait = start - now;
                        _used.Enqueue(new KeyValuePair<DateTime, double>(start, amount));
                    }
                    else
                    {
                        DateTime start = _nextAllowed > now ? _nextAllowed : now;
                        wait = start - now;
                        _nextAllowed = start + TimeSpan.FromSeconds(amount / RatePerSecond);
                    }
                }
            }

            LastThrottled = wait > TimeSpan.Zero;
            LastThrottleDuration = LastThrottled ? wait : TimeSpan.Zero;
            if (LastThrottled)
                token.WaitHandle.WaitOne(wait);
        }
    }
}
