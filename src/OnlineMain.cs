/*
 * Holds only public string constants for online play, and each value is spelled the same as its
 * identifier.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OnlineMain : MonoBehaviour {

    public const string DEFINE_BATTLE           = "DEFINE_BATTLE";
    public const string DEFINE_BATTLE_RESULT    = "DEFINE_BATTLE_RESULT";
    public const string DEFINE_BATTLE_AI        = "DEFINE_BATTLE_AI";

    public const string DEFINE_BEFORE_WIN       = "DEFINE_BEFORE_WIN";
    public const string DEFINE_BEFORE_LOSE      = "DEFINE_BEFORE_LOSE";

    /// <summary>
    /// The PREF_ keys pair the player with the rival, with one name key and one achievement key for
    /// each side.
    /// </summary>
    public const string PREF_MY_NAME            = "PREF_MY_NAME";
    public const string PREF_RIVAL_NAME         = "PREF_RIVAL_NAME";
    public const string PREF_MY_ACHIEVE         = "PREF_MY_ACHIEVE";
    public const string PREF_RIVAL_ACHIEVE      = "PREF_RIVAL_ACHIEVE";
}
