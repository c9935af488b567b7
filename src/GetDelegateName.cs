using System;

/// <summary>
/// デリゲートのメソッド名を取得する（Invoke などに渡す名前）
/// </summary>
public static class GetDelegateName
{
	public static string GetName(Action _action)
	{
		return _action.Method.Name;
	}
}
