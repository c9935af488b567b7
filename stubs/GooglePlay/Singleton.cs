// Google Play / Game Center プラグインの Singleton<T> の代役: 型ごとに1つのインスタンスを返す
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
