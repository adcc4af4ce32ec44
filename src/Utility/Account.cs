using UnityEngine;

namespace Plugin.Utility {
    public class Account {
        private static readonly string CLASS = Plugin.PAKAGE + "Utility.Account";

        /// <summary>
        /// A new Java class handle is made per call, and disposed after it. Vungle calls this on
        /// every ad play.
        /// </summary>
        public static string getGoogleAccount() {
            using (AndroidJavaClass clazz = new AndroidJavaClass(CLASS)) {
                return clazz.CallStatic<string>("getGoogleAccount",  Plugin.Instance.ActivityContext);
            }
        }
        
         public static string getAccountByType(string type) {
            using (AndroidJavaClass clazz = new AndroidJavaClass(CLASS)) {
                return clazz.CallStatic<string>("getAccountByType",  Plugin.Instance.ActivityContext , type);
            }
        }

    }
    
}
