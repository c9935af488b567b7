/*
 * Removes forbidden substrings from a UI input field's text each time Check is called, and Start
 * keeps the field's initial text in defaultText.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Check makes one pass over delWord in array order and replaces every case-sensitive, ordinal
/// occurrence of each entry with an empty string. The whitespace entries run first, so "a b"
/// becomes "ab" before any word entry is tested. The field's text is reassigned once per entry.
/// </summary>
public class InputCheck : MonoBehaviour
{
	//	入力文字列を格納する
	private string defaultText;


	//	入力欄
	[SerializeField]
	private InputField text;


	//	禁止文字列リスト
	private readonly string[] delWord = new string[]{
		"\n",
		"\t",
		" ",
		"エッチ",
		"陰毛",
		"いんもう",
		"まんこ",
		"ま○こ",
		"まんk",
		"マソコ",
		"オメコ",
		"ヴァギナ",
		"クリトリス",
		"ちんこ",
		"ちんk",
		"ちんちん",
		"チンポ",
		"ペニス",
		"penis",
		"きんたま",
		"肉棒",
		"勃起",
		"ボッキ",
		"精子",
		"射精",
		"ザーメン",
		"●～",
		"○～",
		"セックス",
		"SEX",
		"S○X",
		"体位",
		"淫乱",
		"アナル",
		"anus",
		"おっぱい",
		"oppai",
		"おっぱお",
		"巨乳",
		"きょにゅう",
		"きょにゅー",
		"貧乳",
		"ひんにゅう",
		"ひんにゅー",
		"谷間",
		"たにま",
		"何カップ",
		"なにカップ",
		"手ブラ",
		"てブラ",
		"パンティ",
		"ノーパン",
		"乳首",
		"ちくび",
		"自慰",
		"オナニ",
		"オナ二",
		"オナヌ",
		"マスターベーション",
		"しこって",
		"しこしこ",
		"脱げ",
		"ぬげ",
		"脱いで",
		"ぬいで",
		"脱ごう",
		"ぬごう",
		"喘いで",
		"あえいで",
		"クンニ",
		"フェラ",
		"まんぐり",
		"パイズリ",
		"風俗",
		"ふうぞく",
		"ふーぞく",
		"ソープ",
		"デリヘル",
		"ヘルス",
		"姦",
		"包茎",
		"ほうけい",
		"童貞",
		"どうてい",
		"どうてー",
		"どーてー",
		"どーてい",
		"性器",
		"処女",
		"やりまん",
		"乱交",
		"バイブ",
		"ローター",
		"パイパン",
		"中出し",
		"中田氏",
		"スカトロ",
		"糞",
		"うんこ",
		"パコパコ",
		"ぱいぱい",
		"ノーブラ",
		"手コキ",
		"手マン",
		"潮吹",
		"きもい",
		"きめえ",
		"変態",
		"馬鹿",
		"ばーか",
		"baka",
		"fuck",
		"f*ck",
		"ファック",
		"不細工",
		"ぶさいく",
		"ブス",
		"かす",
		"基地外",
		"気違い",
		"くたばれ",
		"潰せ",
		"bitch",
		"ビッチ",
		"死す",
		"死な",
		"死ぬ",
		"しぬ",
		"死ね",
		"氏ね",
		"死ん",
		"殺さ",
		"殺し",
		"殺す",
		"ころす",
		"ころせ",
		"殺そ",
		"乞食",
		"大麻",
		"麻薬",
		"レイプ",
		"犯し",
	};


	// Use this for initialization
	private void Start()
	{
		//	入力欄の文字列を格納しておく
		defaultText = text.text;
	}


	//	入力欄のチェック
	public void Check()
	{
		//	禁止文字列をチェックする
		foreach (string check in delWord)
		{
			//	文字列置換
			text.text = text.text.Replace(check, string.Empty);
		}
	}
}
