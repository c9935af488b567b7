/*
 * Keeps one manager alive across scenes and stores a shop point balance in PlayerPrefs. The first
 * instance to wake becomes instance and survives scene loads, and any later copy destroys its own
 * GameObject. mBillingSettings pairs each SKU string with the points it grants.
 */
using UnityEngine;

public class BillingManager : MonoBehaviour {

    [System.Serializable]
    public class BillingSetting
    {
        public string SKU;
        public int GetPoint;
    }

    // マネージャシングルトン変数
    static private BillingManager instance_ = null;

    public BillingSetting[] mBillingSettings;

    public string base64EncodedPublicKey;

    public string PointPrefsKey;

    // マネージャクラスのシングルトンプロパティ
    static public BillingManager instance
    {
        get
        {
            return instance_;
        }
    }

    /// <summary>
    /// Reads and writes go straight to PlayerPrefs under PointPrefsKey, so the value persists
    /// between runs; a key that was never set reads as 0.
    /// </summary>
    public int ShopPoint
    {
        set
        {
            PlayerPrefs.SetInt(PointPrefsKey, value);
        }
        get
        {
            return PlayerPrefs.GetInt(PointPrefsKey, 0);
        }
    }

    void Awake()
    {
        // シングルトンの実装
        // すでにシーン上にあったら、消えてしまう
        if (null == instance)
        {
            instance_ = this;
            // シーンが切り替わっても破棄されないようにする
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// クリック時、毎回呼ばれる
    /// </summary>
    /// <param name="_sku">買いたいモノの名前</param>
    public void ShowBillingWindow(string _sku)
    {
        //商品IDの照合
        for (int i = 0; i < mBillingSettings.Length; i++)
        {
            if (mBillingSettings[i].SKU == _sku)
            {
                break;
            }
        }
    }
}
