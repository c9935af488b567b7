/*
 * Plays sound effects and background music through one AudioSource per enum entry. Awake adds all
 * of the sources to this GameObject and loads each clip from Resources by its enum name. Every
 * play call checks its on/off flag first and then goes through a shared Play helper, which sets
 * loop, volume and pitch before starting the clip. Awake reads the on/off flags from PlayerPrefs,
 * and they are written back whenever they are toggled.
 */
using UnityEngine;

/// <summary>
/// 効果音・BGMの再生管理。番号ごとにAudioSourceを持ち、ON/OFF設定はPlayerPrefsに保存する
/// </summary>
public class AudioManager : SingletonCustom<AudioManager>
{
	/// <summary>
	/// Each member's name is also its clip file name under SE_PATH. MAX_NUM must stay last, because
	/// it sizes the source array and is also the "stop all" index.
	/// </summary>
	public enum SE_INDEX
	{
		// ボタン
		BUTTON_OK01,
		BUTTON_OK02,
		// 消しゴム
		ERASER_FLIP,
		ERASER_HIT,
		ERASER_ROT,
		ERASER_JUMP,
		ERASER_JUMP2,
		ERASER_APPER,
		ERASER_DEATH,
		// オブジェクト
		OBJ_HIT02,
		OBJ_HIT03,
		OBJ_HIT05,
		OBJ_HIT06,
		OBJ_HIT07,
		OBJ_HIT08,
		CUP_IN,
		SWITCH_PUSH,
		SWITCH_PUSH_EFFECT,
		// 演出
		SCHOOL_CHIME,
		WHISTLE,
		CHEER,
		CRACKER,
		NEXT_AREA,
		BOSS_WARNING,
		APPEAR_RESULT,
		GAME_CLEAR,
		GAME_OVER,
		ONLINE_WIN,
		CHALLENGE_CLEAR,
		CHALLENGE_FAILED,

		MAX_NUM
	}

	public enum BGM_INDEX
	{
		TITLE,
		MAIN_00,
		VR_CLASSROOM,

		MAX_NUM
	}

	// 保存キー
	private const string SE_FLG_KEY = "SE_FLG";
	private const string BGM_FLG_KEY = "BGM_FLG";
	// 音データの場所(Resources内、ファイル名は列挙名)
	private const string SE_PATH = "Sound/SE/";
	private const string BGM_PATH = "Sound/BGM/";

	private AudioSource[] mSeSource;
	private AudioSource[] mBgmSource;
	private bool mSeFlg;
	private bool mBgmFlg;

	void Awake()
	{
		// A missing key reads as 1, so sound is on at first launch.
		mSeFlg = PlayerPrefs.GetInt(SE_FLG_KEY, 1) == 1;
		mBgmFlg = PlayerPrefs.GetInt(BGM_FLG_KEY, 1) == 1;

		mSeSource = new AudioSource[(int)SE_INDEX.MAX_NUM];
		for (int i = 0; i < mSeSource.Length; i++)
		{
			// (SE_INDEX)i becomes the member name, so index 0 loads "Sound/SE/BUTTON_OK01".
			// Renaming a member changes which file is loaded, and a missing file leaves the clip
			// null.
			mSeSource[i] = CreateSource(SE_PATH + (SE_INDEX)i);
		}
		mBgmSource = new AudioSource[(int)BGM_INDEX.MAX_NUM];
		for (int i = 0; i < mBgmSource.Length; i++)
		{
			mBgmSource[i] = CreateSource(BGM_PATH + (BGM_INDEX)i);
		}
	}

	private AudioSource CreateSource(string _path)
	{
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.playOnAwake = false;
		source.clip = Resources.Load<AudioClip>(_path);
		return source;
	}

	// SEがOFFなら鳴らさない
	public void SePlay(SE_INDEX _index, bool _loop = false, float _delay = 0f, float _volume = 1f, float _pitch = 1f)
	{
		if (mSeFlg)
		{
			// Each sound has only one source, so playing it again restarts it instead of layering
			// a second copy; loop, volume and pitch are overwritten on every call.
			Play(mSeSource[(int)_index], _loop, _delay, _volume, _pitch);
		}
	}

	// BGMがOFFなら鳴らさない
	public void BgmPlay(BGM_INDEX _index, bool _loop = false, float _delay = 0f, float _volume = 1f, float _pitch = 1f)
	{
		if (mBgmFlg)
		{
			Play(mBgmSource[(int)_index], _loop, _delay, _volume, _pitch);
		}
	}

	private void Play(AudioSource _source, bool _loop, float _delay, float _volume, float _pitch)
	{
		_source.loop = _loop;
		_source.volume = _volume;
		_source.pitch = _pitch;
		_source.PlayDelayed(_delay);
	}

	public void SeStop(SE_INDEX _index)
	{
		Stop(mSeSource, (int)_index);
	}

	// MAX_NUMなら全て止める
	public void BgmStop(BGM_INDEX _index = BGM_INDEX.MAX_NUM)
	{
		Stop(mBgmSource, (int)_index);
	}

	private void Stop(AudioSource[] _source, int _index)
	{
		for (int i = 0; i < _source.Length; i++)
		{
			// An _index equal to the array length, which is what MAX_NUM casts to, matches every
			// slot, so BgmStop() with its default stops TITLE, MAIN_00 and VR_CLASSROOM.
			if (i == _index || _index == _source.Length)
			{
				_source[i].Stop();
			}
		}
	}

	public bool GetSeFlg()
	{
		return mSeFlg;
	}

	public void ReverseSeFlg()
	{
		// Turning a flag off only blocks later play calls; sounds that are already playing keep
		// going until they are stopped.
		mSeFlg = !mSeFlg;
		PlayerPrefs.SetInt(SE_FLG_KEY, mSeFlg ? 1 : 0);
		PlayerPrefs.Save();
	}

	public void ReverseBgmFlg()
	{
		mBgmFlg = !mBgmFlg;
		PlayerPrefs.SetInt(BGM_FLG_KEY, mBgmFlg ? 1 : 0);
		PlayerPrefs.Save();
	}
}
