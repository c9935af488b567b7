/*
 * Sends leaderboard and achievement calls for Game Center and Google Play through one singleton
 * that lasts across scenes. The first instance to wake initializes GameCenterManager once and
 * survives scene loads, and later copies destroy their GameObject. A score goes to both the iOS
 * and the Android leaderboard lists through one shared index. Achievements are looked up by index
 * in a fixed ID table or passed by name. A static helper turns an Android ids.xml resource into
 * quoted achievement name lines.
 */
using UnityEngine;
using System.IO;

public class GameCenterManagerCustom : MonoBehaviour {
    private int mLanguege;

    /// <summary>
    /// The order of this table sets the index that ReportAchievement takes. Indices 0 to 29 are the
    /// star counts 9 to 270 in steps of 9, 30 to 57 are the mission-play counts 5 to 1000, and 58
    /// to 79 are the endless clears 3 to 100. Example: index 30 is strikegate.Play.5.missions.
    /// </summary>
    private string[] ACHIEVEMENT_ID = new[]{
        "strikegate.Get.9.mission.stars",
        "strikegate.Get.18.mission.stars",
        "strikegate.Get.27.mission.stars",
        "strikegate.Get.36.mission.stars",
        "strikegate.Get.45.mission.stars",
        "strikegate.Get.54.mission.stars",
        "strikegate.Get.63.mission.stars",
        "strikegate.Get.72.mission.stars",
        "strikegate.Get.81.mission.stars",
        "strikegate.Get.90.mission.stars",
        "strikegate.Get.99.mission.stars",
        "strikegate.Get.108.mission.stars",
        "strikegate.Get.117.mission.stars",
        "strikegate.Get.126.mission.stars",
        "strikegate.Get.135.mission.stars",
        "strikegate.Get.144.mission.stars",
        "strikegate.Get.153.mission.stars",
        "strikegate.Get.162.mission.stars",
        "strikegate.Get.171.mission.stars",
        "strikegate.Get.180.mission.stars",
        "strikegate.Get.189.mission.stars",
        "strikegate.Get.198.mission.stars",
        "strikegate.Get.207.mission.stars",
        "strikegate.Get.216.mission.stars",
        "strikegate.Get.225.mission.stars",
        "strikegate.Get.234.mission.stars",
        "strikegate.Get.243.mission.stars",
        "strikegate.Get.252.mission.stars",
        "strikegate.Get.261.mission.stars",
        "strikegate.Get.270.mission.stars",

        "strikegate.Play.5.missions",
        "strikegate.Play.10.missions",
        "strikegate.Play.15.missions",
        "strikegate.Play.20.missions",
        "strikegate.Play.30.missions",
        "strikegate.Play.40.missions",
        "strikegate.Play.50.missions",
        "strikegate.Play.60.missions",
        "strikegate.Play.70.missions",
        "strikegate.Play.80.missions",
        "strikegate.Play.90.missions",
        "strikegate.Play.100.missions",
        "strikegate.Play.120.missions",
        "strikegate.Play.140.missions",
        "strikegate.Play.160.missions",
        "strikegate.Play.180.missions",
        "strikegate.Play.200.missions",
        "strikegate.Play.250.missions",
        "strikegate.Play.300.missions",
        "strikegate.Play.350.missions",
        "strikegate.Play.400.missions",
        "strikegate.Play.450.missions",
        "strikegate.Play.500.missions",
        "strikegate.Play.600.missions",
        "strikegate.Play.700.missions",
        "strikegate.Play.800.missions",
        "strikegate.Play.900.missions",
        "strikegate.Play.1000.missions",

        "strikegate.Clear.3.endless",
        "strikegate.Clear.5.endless",
        "strikegate.Clear.7.endless",
        "strikegate.Clear.10.endless",
        "strikegate.Clear.15.endless",
        "strikegate.Clear.20.endless",
        "strikegate.Clear.25.endless",
        "strikegate.Clear.30.endless",
        "strikegate.Clear.35.endless",
        "strikegate.Clear.40.endless",
        "strikegate.Clear.45.endless",
        "strikegate.Clear.50.endless",
        "strikegate.Clear.55.endless",
        "strikegate.Clear.60.endless",
        "strikegate.Clear.65.endless",
        "strikegate.Clear.70.endless",
        "strikegate.Clear.75.endless",
        "strikegate.Clear.80.endless",
        "strikegate.Clear.85.endless",
        "strikegate.Clear.90.endless",
        "strikegate.Clear.95.endless",
        "strikegate.Clear.100.endless",
    };

    //Androidのリーダーボードのアイテム
    public string[] ANDROID_LEADERBOARD_ID;

    //IOSのリーダーボードのアイテム
    public string[] IOS_LEADERBOARD_ID;

    static GameCenterManagerCustom instance_ = null;

    static string[] CHECK_STRING;

    /// <summary>
    /// The only delimiter is a double quote, so splitting an XML line on it separates attribute
    /// values from the markup around them.
    /// </summary>
    static string[] KUGIRI_STR = new[]{
        "\""
    };

    /// <summary>
    /// Scratch array shared by every call of OutPutAchievementString and overwritten for each line
    /// read.
    /// </summary>
    static string[] showText;

    // マネージャクラスのシングルトンプロパティ
    static public GameCenterManagerCustom instance
    {
        get
        {
            return instance_;
        }
    }

    void Awake()
    {
        // シングルトンの実装
        // すでにシーン上にあったら、消えてしまう
        if (null == instance)
        {
            instance_ = this;

            GameCenterManager.init();
 
            // シーンが切り替わっても破棄されないようにする
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // This compares the enum's name, so any language other than Japanese, including Unknown,
        // falls through to 1.
        if (Application.systemLanguage.ToString() == "Japanese")
        {
            mLanguege = 0;
        }
        else
        {
            mLanguege = 1;
        }
    }

    public void Connect()
    {
        Singleton<GooglePlayConnection>.instance.connect();
    }

    public void DisConnect()
    {
        Singleton<GooglePlayConnection>.instance.disconnect();
    }

    public bool IsConnect()
    {
        // The connection state comes from the static GooglePlayConnection.CheckState, not from the
        // Singleton instance that Connect uses.
        return GooglePlayConnection.CheckState();
    }

    public void ShowAchivement()
    {
        // Without a connection the request is dropped, with no log and no retry.
        if (IsConnect())
        {
            GameCenterManager.showAchievements();
        }
    }

    public void ShowLeaderBoard()
    {
        if (IsConnect())
        {
        }
    }

    public void ShowLeaderBoard(int _idIndex)
    {
        if (IsConnect())
        {
            Singleton<GooglePlayManager>.instance.showLeaderBoardById(ANDROID_LEADERBOARD_ID[_idIndex]);
        }
    }

    public void SubmitLeaderBoard(int _idIndex,int _score)
    {
        // Each platform's list is bounds-checked separately, so one index can submit to one
        // platform and log for the other. Example: with 2 iOS and 3 Android IDs, index 2 logs
        // "Nothing LeaderBoard" and then submits to Google Play.
        if (_idIndex < IOS_LEADERBOARD_ID.Length)
        {
            GameCenterManager.reportScore(_score, IOS_LEADERBOARD_ID[_idIndex]);
        }
        else
        {
            Debug.Log("Nothing LeaderBoard");
        }
        
        if (_idIndex < ANDROID_LEADERBOARD_ID.Length)
        {
            Singleton<GooglePlayManager>.instance.submitScoreById(ANDROID_LEADERBOARD_ID[_idIndex], _score);
        }
        else
        {
            Debug.Log("Nothing LeaderBoard");
        }
    }

    public void ReportAchievement(int _idIndex)
    {
        // An index of 80 or more logs "Nothing Achievement" instead of reporting.
        if (_idIndex < ACHIEVEMENT_ID.Length)
        {
            GameCenterManager.registerAchievement(ACHIEVEMENT_ID[_idIndex]);
        }
        else
        {
            Debug.Log("Nothing Achievement");
        }
    }

    public void ReportAchievement(string _achievementName)
    {
        // The name goes to GameCenterManager as given, with no check against ACHIEVEMENT_ID.
        GameCenterManager.registerAchievement(_achievementName);
    }

    //Xmlファイルから、Achievementのデータだけを取り出すスクリプト
    static public void OutPutAchievementString()
    {
        string tdir;

        // In the editor, Application.dataPath is the project's Assets folder, so this reads the
        // Android resource file from the project.
        tdir = Application.dataPath + "/Plugins/Android/res/values/ids.xml";

        string[] Text = File.ReadAllText(tdir).Split('\n');

        //タダシイデータを決める
        tdir = Application.dataPath + "/Manager/GoogleManager/achievementdata.txt";
        // A StreamWriter opened with only a path overwrites any existing achievementdata.txt.
        StreamWriter sw = new StreamWriter(tdir);

        for (int i = 0; i < Text.Length; i++)
        {
            // Example: the line <string name="achievement_a">X</string> splits into <string name=,
            // achievement_a and >X</string>. Only the middle piece contains achievement_, and it
            // is written as "achievement_a",.
            showText = Text[i].Split(KUGIRI_STR, System.StringSplitOptions.RemoveEmptyEntries);

            for (int zi = 0; zi < showText.Length; zi++)
            {
                if (showText[zi].IndexOf("achievement_") >= 0)
                {
                    sw.WriteLine("\"" + showText[zi] + "\",");
                }
            }
        }

        sw.Flush();
        sw.Close();
    }
}
