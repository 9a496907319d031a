using UnityEngine;

namespace GFramework
{
	/// <summary>
	/// A MonoBehaviour singleton: the scene's object of type T, made on a new object when there is none.
	/// </summary>
	public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T sInstance;

		public static T instance
		{
			get
			{
				if (sInstance == null)
				{
					sInstance = (T)Object.FindObjectOfType(typeof(T));
					if (sInstance == null)
					{
						sInstance = new GameObject(typeof(T).Name).AddComponent<T>();
					}
				}
				return sInstance;
			}
		}
	}
}
