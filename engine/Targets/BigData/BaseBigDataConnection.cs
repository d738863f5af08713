/*
 * Holds optional throttling settings for a big-data connection and lazily builds one
 * RateLimitingEngine per setting, one from ThrottlingMaxCalls and one from ThrottlingMaxKB. Each
 * getter returns null while its settings object is null. Otherwise the first read creates the
 * engine and later reads return that same cached engine. Changing a settings object after that
 * first read does not rebuild its engine.
 */
using Newtonsoft.Json.Linq;

using ZALBEFEN.DataSync.Throttling;

namespace ZALBEFEN.DataSync.Targets.BigData
{
    public class BaseBigDataConnection
    {
        private RateLimitingEngine _throttlingEngineCallsLimit = null;
        private RateLimitingEngine _throttlingEngineKBLimit = null;

        public ThrottlingSettings ThrottlingMaxCalls
        {
            get;
            set;
        }
        public ThrottlingSettings ThrottlingMaxKB
        {
            get;
            set;
        }
        public RateLimitingEngine ThrottlingEngineCallsLimit
        {
            get
            {
                // The null check runs before the lock, so an unset limit never builds an engine
                // and never takes the lock.
                if (ThrottlingMaxCalls == null)
                    return null;

                // Locking the instance means two threads making the first read at the same time
                // end up sharing one engine instead of each building its own.
                lock (this)
                {
                    if (_throttlingEngineCallsLimit == null)
                    {
                        _throttlingEngineCallsLimit = new RateLimitingEngine(ThrottlingMaxCalls.MaxRate, ThrottlingMaxCalls.RateWindow, ThrottlingMaxCalls.Units, ThrottlingMaxCalls.AllowBursting);
                    }

                }
                return _throttlingEngineCallsLimit;                
            }
        }
        public RateLimitingEngine ThrottlingEngineKBLimit
        {
            get
            {
                if (ThrottlingMaxKB == null)
                    return null;

                lock (this)
                {
                    if (_throttlingEngineKBLimit == null)
                    {
                        _throttlingEngineKBLimit = new RateLimitingEngine(ThrottlingMaxKB.MaxRate, ThrottlingMaxKB.RateWindow, ThrottlingMaxKB.Units, ThrottlingMaxKB.AllowBursting);
                    }

                }
                return _throttlingEngineKBLimit;
            }
        }
    }
}
