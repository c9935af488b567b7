// Google Play サインイン(GooglePlayConnection)の代役: サインインは成立せず、常に未接続
public class GooglePlayConnection
{
	public void connect()
	{
	}

	public void disconnect()
	{
	}

	public static bool CheckState()
	{
		return false;
	}
}
