/*
 * Reads android.os.Build.VERSION.SDK_INT through JNI, creating and disposing a class handle on
 * every read; Tracking uses it to gate by API level.
 */
using UnityEngine;

namespace Plugin.Utility {
    public class Build {
        private static readonly string CLASS = Plugin.PAKAGE+"android.os.Build";
        
        public class VERSION {
            /// <summary>
            /// Uses $ because JNI names nested Java classes as Outer$Inner.
            /// </summary>
            private static readonly string CLASS = "android.os.Build$VERSION";
            
            public static int SDK_INT {
                get {
                    using (AndroidJavaClass clazz = new AndroidJavaClass(CLASS)) {
                        return clazz.GetStatic<int>("SDK_INT");
                    }
                }
            }

        }

    }

}
