/*
 * Static JNI helpers that query network state through a Java helper class. Every exception is
 * swallowed: getNetworkInfo then returns a NetworkInfo that wraps null, getActiveNetworkInfo
 * returns null and isNetworkConnected returns false. Only the active-network result therefore
 * needs a null check.
 */
using UnityEngine;

namespace Plugin.Utility {
    public class Connectivity {
        private static readonly string CLASS = Plugin.PAKAGE+"Utility.Connectivity";

        /// <summary>
        /// Match Android's ConnectivityManager TYPE_* values and are passed as the type to
        /// getNetworkInfo.
        /// </summary>
        public static readonly int MOBILE = 0;
        public static readonly int WIFI = 1;
        public static readonly int MOBILE_MMS = 2;
        public static readonly int MOBILE_SUPL = 3;
        public static readonly int MOBILE_DUN = 4;
        public static readonly int MOBILE_HIPRI = 5;
        public static readonly int WIMAX = 6;
        public static readonly int BLUETOOTH = 7;
        public static readonly int DUMMY = 8;
        public static readonly int ETHERNET = 9;
        /// <summary>
        /// Equal to WIFI, as in Android's default network preference.
        /// </summary>
        public static readonly int NETWORK_PREFERENCE = WIFI;
        
        public static NetworkInfo getNetworkInfo(int type) {
            // Returned unchanged when Java gives null or the call throws, so this method never
            // returns null.
            NetworkInfo network = new NetworkInfo(null);
            try {
                using (AndroidJavaClass clazz = new AndroidJavaClass(CLASS)) {
                    AndroidJavaObject networkInfo = clazz.CallStatic<AndroidJavaObject>("getNetworkInfo",  type , Plugin.Instance.ActivityContext);
                    if (networkInfo != null) {
                        network = new NetworkInfo(networkInfo);
                    }
                }
            } catch (System.Exception) {
                
            }
            
            return network;
        }
        
        public static NetworkInfo getActiveNetworkInfo() {
            // Unlike getNetworkInfo, this stays null when there is no active network or the call
            // fails.
            NetworkInfo networkInfo = null;
            try {
                using (AndroidJavaClass clazz = new AndroidJavaClass(CLASS)) {
                    AndroidJavaObject activeNetworkInfo = clazz.CallStatic<AndroidJavaObject>("getActiveNetworkInfo",  Plugin.Instance.ActivityContext);
                    if(activeNetworkInfo != null){
                        networkInfo = new NetworkInfo(activeNetworkInfo);
                    }
                }
            } catch (System.Exception) {
                
            }
            
            return networkInfo;
        }
        
        /// <summary>
        /// Determines whether the device is network connected.
        /// </summary>
        public static bool isNetworkConnected() {
            try {
                using (AndroidJavaClass clazz = new AndroidJavaClass(CLASS)) {
                    return clazz.CallStatic<bool>("isNetworkConnected",  Plugin.Instance.ActivityContext);
                }
            } catch (System.Exception) {}
            
            // Reached only when the call throws, so a JNI failure reads the same as no connection.
            return false;
        }
    }

}
