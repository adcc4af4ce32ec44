using UnityEngine;

namespace Plugin
{
	/// <summary>
	/// Singleton base for the plugin's components. The first instance in the scene is the single
	/// one and survives scene loads.
	/// </summary>
	public class SingletonDontDestroy<T> : MonoBehaviour where T : UnityEngine.Component
	{
		private static volatile T m_instance = null;
		private static object syncRoot = new object();

		public static T Instance
		{
			get
			{
				// Double-checked lock: the outer test avoids locking once set, the inner test
				// keeps two threads from both creating an instance.
				if(m_instance == null)
				{
					lock (syncRoot)
					{
						if (m_instance == null)
						{
							// Reuses an instance already in the scene; only when none exists is a
							// hidden, unsaved GameObject created for it.
							m_instance = GameObject.FindObjectOfType (typeof(T)) as T;
							if (m_instance == null)
							{
								GameObject go = new GameObject();
								go.hideFlags = HideFlags.HideAndDontSave;
								m_instance = go.AddComponent<T>();
							}
						}
					}
				}

				return m_instance;
			}
		}

		public virtual void Awake()
		{
			// The first Awake claims the instance and survives scene loads; any later copy
			// destroys its whole GameObject.
			if (m_instance == null) {
				lock (syncRoot)
				{
					if (m_instance == null)
					{
						m_instance = this as T;
						DontDestroyOnLoad(this);
					}
				}
			} else {
				Destroy(this.gameObject);
			}
		}
	}
}
