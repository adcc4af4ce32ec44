namespace Plugin {

    /// <summary>
    /// Singleton of a plain class, created on first use.
    /// </summary>
    public class Singleton<T> where T : class, new() {
        private static T m_instance = null;
        private static object syncRoot = new object();

        public static T Instance {
            get {
                if (m_instance == null) {
                    lock (syncRoot) {
                        if (m_instance == null) m_instance = new T();
                    }
                }
                return m_instance;
            }
        }
    }

}
