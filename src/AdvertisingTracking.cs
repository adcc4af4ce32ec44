/*
 * Defines EventResult, the value every provider callback receives (an event type plus the
 * reporting provider), and Tracking, which decides once per install and per tracking code whether
 * a provider should run tracking. Tracking keeps a flag in PlayerPrefs under a prefix plus the
 * provider's TrackingCode; the first eligible check writes it, so later checks return false unless
 * force is set.
 */
using UnityEngine;

namespace Plugin {

    public class EventResult {
        private EventTypes m_eventType;
        private IAdvertising m_advertising;
        
        public EventResult(EventTypes eventType, IAdvertising advertising) {
            m_eventType = eventType;
            m_advertising = advertising;
        }
        
        public EventTypes EventType {
            get{ return m_eventType;}
        }
        public IAdvertising Advertising {
            get{ return m_advertising;}
        }
    }

    public class Tracking {
        private static readonly string KEY_PEFFIX = "tracking_";
        public bool force = false;
        /// <summary>
        /// build is the minimum Android API level compared against SDK_INT; values are three
        /// probabilities, each checked against its own Random.value.
        /// </summary>
        public int build = 17;
        /// <summary>
        /// With the default all-zero array the draw never succeeds, since Random.value &lt; 0 is
        /// never true. Example: values {0.5, 0.5, 0.2} gives 0.5 × 0.5 × 0.2 = a 5% chance per
        /// install.
        /// </summary>
        public float[] values = new float[3];

        public Tracking() {}
        
        public Tracking(bool force) {
            this.force = force;
        }
        
        public Tracking(float[] values) {
            this.values = values;
        }
        
        public bool IsTracking(IAdvertisingTracking tracking) {
            // && binds tighter than ||, so force skips the API level and the already-drawn check.
            if (force || Utility.Build.VERSION.SDK_INT >= build && !getTrackingInitializate(tracking)) {
                // The mark is saved whatever the draw gives, and before the caller starts
                // tracking, so this install is never drawn again. Each factor draws a fresh
                // Random.value.
                setTrackingInitializate(tracking);
                return force || Random.value < values[0] && Random.value < values[1] && Random.value < values[2];
            }
            return false;
        }
        
        public void setTrackingInitializate(IAdvertisingTracking tracking) {
            PlayerPrefs.SetInt(KEY_PEFFIX + tracking.TrackingCode , 1);
            PlayerPrefs.Save();
        }
        
        /// <summary>
        /// The key is created with 0 when absent, so it exists after the first call; only a stored
        /// 1 counts as already drawn.
        /// </summary>
        public bool getTrackingInitializate(IAdvertisingTracking tracking) {
            if(!PlayerPrefs.HasKey(KEY_PEFFIX + tracking.TrackingCode)) {
                PlayerPrefs.SetInt(KEY_PEFFIX + tracking.TrackingCode , 0);
                PlayerPrefs.Save();
            }
            return PlayerPrefs.GetInt(KEY_PEFFIX + tracking.TrackingCode) == 1 ? true : false;
        }

        /// <summary>
        /// Each access builds a new instance with force set; build and values keep their defaults,
        /// which IsTracking never reaches when force is true.
        /// </summary>
        public static Tracking FORCE {
            get { return new Tracking(true); }
        }

    }

}
