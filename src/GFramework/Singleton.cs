namespace GFramework
{
	/// <summary>
	/// A plain singleton, made on first use. Reached as Singleton&lt;T&gt;.instance or T.instance.
	/// </summary>
	public class Singleton<T> where T : class, new()
	{
		private static T sInstance;

		public static T instance
		{
			get
			{
				if (sInstance == null)
				{
					sInstance = new T();
				}
				return sInstance;
			}
		}
	}
}
