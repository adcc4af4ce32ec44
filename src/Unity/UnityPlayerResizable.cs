using UnityEngine;

namespace Plugin.Unity {
    /// <summary>
    /// Pads the Unity player view, so that a banner does not cover the game.
    /// </summary>
    public class UnityPlayerResizable {
        private static readonly string CLASS = Plugin.PAKAGE + "Unity.UnityPlayerResizable";

        /// <summary>
        /// Values are in dp, not pixels; all four sides are set in one call.
        /// </summary>
        public static void setPaddingDp(int left, int top, int right, int bottom) {
            // The using block releases the Java class reference after each call.
            using (AndroidJavaClass clazz = new AndroidJavaClass(CLASS)) {
                clazz.CallStatic("setPaddingDp", Plugin.Instance.ActivityContext, left, top, right, bottom);
            }
        }

        public static int PaddingDpLeft {
            get { return getPadding("getPaddingDpLeft"); }
        }

        public static int PaddingDpTop {
            get { return getPadding("getPaddingDpTop"); }
        }

        public static int PaddingDpRight {
            get { return getPadding("getPaddingDpRight"); }
        }

        public static int PaddingDpBottom {
            get { return getPadding("getPaddingDpBottom"); }
        }

        /// <summary>
        /// Every getter makes a new class lookup and JNI call; read once when several sides are
        /// needed.
        /// </summary>
        private static int getPadding(string method) {
            using (AndroidJavaClass clazz = new AndroidJavaClass(CLASS)) {
                return clazz.CallStatic<int>(method, Plugin.Instance.ActivityContext);
            }
        }
    }

}
