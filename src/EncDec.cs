/*
 * Encrypts and decrypts strings with a password. EncryptString and DecryptString each create a
 * RijndaelManaged instance with its default sizes, derive both key and IV from the password
 * through GenerateKeyFromPassword, and run a single TransformFinalBlock. Key and IV depend only on
 * the password and the fixed salt, so the same text and password always give the same Base64
 * output.
 */
using UnityEngine;

using System.Security.Cryptography;
using System.Text;
using System;

public class EncDec : MonoBehaviour
{
	//--------------------------------------------------------------------------------
	// 文字列を暗号化 
	//--------------------------------------------------------------------------------
	public static string EncryptString(string _sourceString, string _password)
	{
		var rijndaelManaged = new RijndaelManaged();
		
		byte[] key, iv;
		GenerateKeyFromPassword(_password, rijndaelManaged.KeySize, out key, rijndaelManaged.BlockSize, out iv);
		rijndaelManaged.Key = key;
		rijndaelManaged.IV = iv;

		byte[] strBytes = Encoding.UTF8.GetBytes(_sourceString);
		
		var encryptor = rijndaelManaged.CreateEncryptor();
		// With the default PKCS7 padding, output rounds up to whole 16-byte blocks. A 5-byte
		// string becomes 16 bytes, which Base64 writes as 24 characters.
		byte[] encBytes = encryptor.TransformFinalBlock(strBytes, 0, strBytes.Length);
		encryptor.Dispose();
		
		return Convert.ToBase64String(encBytes);
	}
	
	//--------------------------------------------------------------------------------
	// 暗号化された文字列を複合化 
	//--------------------------------------------------------------------------------
	public static string DecryptString(string _sourceString, string _password)
	{
		var rijndaelManaged = new RijndaelManaged();
		
		byte[] key, iv;
		GenerateKeyFromPassword(_password, rijndaelManaged.KeySize, out key, rijndaelManaged.BlockSize, out iv);
		rijndaelManaged.Key = key;
		rijndaelManaged.IV = iv;

		byte[] encBytes = Convert.FromBase64String(_sourceString);

		var decryptor = rijndaelManaged.CreateDecryptor();
		// A password different from the one used to encrypt makes the padding check fail, and
		// TransformFinalBlock then throws instead of returning text.
		byte[] decBytes = decryptor.TransformFinalBlock(encBytes, 0, encBytes.Length);
		decryptor.Dispose();
		
		return Encoding.UTF8.GetString(decBytes);
	}

	//--------------------------------------------------------------------------------
	// パスワードから共有キーと初期化ベクタを生成する 
	//--------------------------------------------------------------------------------
	private static void GenerateKeyFromPassword(string _password, int _keySize, out byte[] _key, int _blockSize, out byte[] _iv)
	{
		//暗号化に使うソルト(ハッシュを作るときに入力データに付けるデータ)を決める
		//16byte以上のランダムなデータがよい
		//※このソルトはハッシュ作成時と同じものを使わないといけない
		byte[] salt = Encoding.UTF8.GetBytes("jp.co.example.strike_gate");
		
		//パスワードから共有キーと初期化ベクタを作成する
		//Rfc2898DeriveBytesに渡すパスワードは、ソルトを入れて8バイト以上が効果的である
		var deriveBytes = new Rfc2898DeriveBytes(_password, salt);

		//反復処理回数を指定する デフォルトで1000回
		deriveBytes.IterationCount = 5;

		//共有キーと初期化ベクタを生成する
		_key = deriveBytes.GetBytes(_keySize / 8);
		// The sizes are in bits, so the defaults of 256 and 128 ask for 32 and 16 bytes. GetBytes
		// continues the same derived stream, so the IV is the 16 bytes right after the key.
		_iv = deriveBytes.GetBytes(_blockSize / 8);
	}

	public static void ShowGenerateKey()
	{
		int value = 0;
		// Logs the Base64 encryption of "0", which is the same on every run.
		Debug.Log("Generate Key = " + EncryptString(value.ToString(), "PASSWORD_PLACEHOLDER") );
	}
}
