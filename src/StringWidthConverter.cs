/*
 * Maps each printable ASCII character to its full-width form, and the space to the ideographic
 * space U+3000.
 */
using System.Text;

/// <summary>
/// 半角文字を全角文字に変換する
/// </summary>
public static class StringWidthConverter
{
	/// <summary>
	/// 半角の英数字・記号・空白を全角にする（それ以外はそのまま）
	/// </summary>
	public static string ConvertToFullWidth(string _str)
	{
		StringBuilder sb = new StringBuilder(_str.Length);
		foreach (char c in _str) {
			// Characters from '!' to '~' shift by 0xFEE0, so 'A' (0x41) becomes U+FF21.
			if (c == ' ') sb.Append('\u3000');
			else if (c >= '!' && c <= '~') sb.Append((char)(c + 0xFEE0));
			else sb.Append(c);
		}
		return sb.ToString();
	}
}
