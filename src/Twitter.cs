/*
 * Posts to Twitter through an Android Java class by passing the text, URL and image file path to
 * its static Post method.
 */
using UnityEngine;

public class Twitter
{
	private static string MINE_CLASS_NAME = "com.posttwitter.PostTwitter";
	
	public static void Post(string _post_text, string _url, string _img_path)  //第3引数に画像ファイルのパス
	{
		_Post(_post_text,_url,_img_path);
	}
	
	private static void _Post(string _post_text, string _url, string _img_path)
	{
		// AndroidJavaClass needs an Android runtime. The using block releases the Java reference
		// after the single call.
		using (AndroidJavaClass ajc = new AndroidJavaClass(MINE_CLASS_NAME))
		{
			//-------------------------------------------------本文（URL）画像パス
			ajc.CallStatic("Post", _post_text, _url, _img_path);
		}
	}
}
