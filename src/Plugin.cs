/*
 * Holds JNI handles to Unity's Android player class, its current activity and the application
 * context, all read once in the constructor. Utility classes pass ActivityContext to their Java
 * helpers and build Java class names from PAKAGE. Because currentActivity is read immediately,
 * construction needs a running Unity Android player.
 */
using UnityEngine;

namespace Plugin {
        
    public class Plugin : Singleton<Plugin> {
        public static readonly bool DEBUG = true;
        /// <summary>
        /// The prefix joined to Java helper class names in the Utility classes.
        /// </summary>
        public static readonly string PAKAGE = "com.plugin.";
        private AndroidJavaClass m_activityClass;
        private AndroidJavaObject m_activityContext;
        private AndroidJavaObject m_applicationContext;
        
        public AndroidJavaClass ActivityClass {
            get {return m_activityClass;}
        }
        
        public AndroidJavaObject ActivityContext {
            get {return m_activityContext;}
        }
        
        public AndroidJavaObject ApplicationContext {
            get {return m_applicationContext;}
        }

        /// <summary>
        /// The order matters: the activity comes from the player class, and the application context
        /// from that activity.
        /// </summary>
        public Plugin() {
            Debug.Log("Initialization Plugin");
            m_activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            m_activityContext = m_activityClass.GetStatic<AndroidJavaObject>("currentActivity");
            m_applicationContext = m_activityContext.Call<AndroidJavaObject>("getApplicationContext");
        }
    }
    
}
