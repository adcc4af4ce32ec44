using UnityEngine;

namespace Plugin.Utility {
    /// <summary>
    /// Front over android.net.NetworkInfo. It may wrap nothing, as Connectivity hands it null.
    /// </summary>
    public class NetworkInfo {
        private AndroidJavaObject m_networkInfo;

        public NetworkInfo(AndroidJavaObject networkInfo) {
            m_networkInfo = networkInfo;
        }

        /// <summary>
        /// The Connectivity type constant, or -1 when it wraps nothing.
        /// </summary>
        public int getType() {
            return m_networkInfo != null ? m_networkInfo.Call<int>("getType") : -1;
        }
    }

}
