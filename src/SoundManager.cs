/*
 * Loads every AudioClip under Resources/Sound/<directory> into a lookup keyed by lower-cased name,
 * then plays clips as notifications registered in Awake arrive. Effects play one-shot on the
 * effect source and background music loops on the BGM source. The sound and bgm flags, read from
 * PlayerPrefs strings in Awake and again on option changes, gate each kind. The beep8 effect is
 * throttled through playingDict and a short coroutine.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class SoundManager : MonoBehaviour 
{
	public string[] directorys;
	public List<string> nameList = new List<string>();
	public AudioSource bgmAudioSource;
	public AudioSource effectAudioSource;
	
	
	public Dictionary<string,AudioClip> audioClipDict = new Dictionary<string, AudioClip>();
	public Dictionary<string,bool> playingDict = new Dictionary<string, bool>();
	
	public float soundVolume;
	public float effectVolume;
	
	public bool bgm;
	public bool sound; 
	
	
	
	public void Awake()
	{
		NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
		center.AddObserver(On_Sound_BGM_Play, Message.Sound_Bgm_Play);
		
		center.AddObserver(On_Sound_Button_Clicked, Message.Sound_Button_Clicked);
		
		
		center.AddObserver(On_Obstacle_Sumthing_Enter, Message.Obstacle_Player_Enter);

		
		center.AddObserver(On_Support_Player_Enter, Message.Support_RocketPlayer_Enter);
		center.AddObserver(On_RocketBot_Captured, Message.RocketBot_Captured);
		// On_RocketBot_Captured also serves bot damage and the tutorial bot, so all three play the
		// same kill sound.
		center.AddObserver(On_RocketBot_Captured, Message.RocketBot_Damaged);

		center.AddObserver(On_RocketBot_Captured, Message.TutorialBot_RocketPlayer_Enter);
		
		center.AddObserver(On_RocketPlayer_ReachBottom, Message.RocketPlayer_ReachBottom);
		
		center.AddObserver(On_BitEffect_RocketPlayer_Enter, Message.BitEffect_RocketPlayer_Enter);
		
		center.AddObserver(On_OpeningAnimation_Enemy_Rise, Message.Opening_Animation_Enemy_Rise);
		
		center.AddObserver(On_OpeningAnimation_End, Message.OpeningPanel_Count_One);
		center.AddObserver(On_OpeningAnimation_Start, Message.Opening_Animation_Start);
		
		center.AddObserver(On_RocketPlayer_Damaged, Message.ScoreManager_ComboDown);
		
		center.AddObserver(On_UI_Option_Changed, Message.UI_Option_Changed);
		
		// Missing keys default to "true"; a stored string that bool.Parse can't read throws here.
		bgm = bool.Parse(PlayerPrefs.GetString("bgm","true"));
		sound = bool.Parse(PlayerPrefs.GetString("sound","true"));
		
		LoadSoundClips ();
	}
	
	/// <summary>
	/// Keys are lower-cased so lookups ignore case. A clip whose lower-cased name is already
	/// present, even from another directory, is skipped with an error log and the first one stays.
	/// nameList keeps the path with the original case, e.g. Sound/Effect plus Beep4 gives key beep4
	/// and entry Sound/Effect/Beep4.
	/// </summary>
	void LoadSoundClips()
	{
		for (int i = 0; i < directorys.Length; i++) {
			
			string directory = "Sound/"+directorys[i];
			AudioClip[] clips = Resources.LoadAll<AudioClip>(directory);
			foreach(AudioClip clip in clips)
			{
				if(!audioClipDict.ContainsKey(clip.name.ToLower()))
				{
					string key = clip.name;
					key = key.ToLower();
					audioClipDict.Add(key,clip);
					playingDict.Add(key,false);
					nameList.Add(directory+"/"+clip.name);
				}
				else
				{
					Debug.LogError("Resouces/Sound/ ...  has same AudioClip name!! - "+clip.name);
				}
			}
		}
	}
	
	/// <summary>
	/// Names not in the lookup are ignored without a log.
	/// </summary>
	void PlayOneShot(string name)
	{	
		if(!sound)
			return;
		
		name = name.ToLower();

		if(audioClipDict.ContainsKey(name))
		{
			AudioClip clip = audioClipDict[name];
			effectAudioSource.PlayOneShot(clip);
		}
	}
	
	
	
	
	void On_Sound_BGM_Play(Notification notification)
	{
		if(!bgm)
			return;
		
		if(audioClipDict.ContainsKey("mainbgm_2"))
		{
			AudioClip clip = audioClipDict["mainbgm_2"];
			
			bgmAudioSource.loop = true;
			bgmAudioSource.clip = clip;
			bgmAudioSource.Play();
			
		}
	}


	void On_Sound_Button_Clicked(Notification notification)
	{
		PlayOneShot("mouseclick2");
	}
	
	
	void On_RocketBot_Captured(Notification notification)
	{
		PlayOneShot("monsterkill_2");
	}
	
	void On_Support_Player_Enter(Notification notification)
	{
		PlayOneShot("beep4");
	}
	
	void On_Obstacle_Sumthing_Enter(Notification notification)
	{
		PlayOneShot("obstacle");
	}
	
	void On_RocketPlayer_ReachBottom(Notification notification)
	{
		PlayOneShot("explosion4");
	}
	
	/// <summary>
	/// Plays beep8 at most once per 0.06 s: the coroutine marks it busy for that window, and calls
	/// arriving meanwhile are dropped. The coroutine name comes from the method group so it stays
	/// in step with the method. beep8 must be loaded, since this indexer has no key check.
	/// </summary>
	void On_BitEffect_RocketPlayer_Enter(Notification notification)
	{
		string soundName = "beep8";
		if(playingDict[soundName]==false)
		{
			PlayOneShot(soundName);
			System.Func<IEnumerator,object> func = SoundPlayingCoroutine;
			StartCoroutine(func.Method.Name,soundName);
		}
	}
	
	void On_OpeningAnimation_Enemy_Rise(Notification notification)
	{
		PlayOneShot("monsterkill_2");
		PlayOneShot("Space_Alert3");
	}
	
	void On_OpeningAnimation_End(Notification notification)
	{
		PlayOneShot("Sweep1");
	}
	void On_OpeningAnimation_Start(Notification notification)
	{
	}
	
	void On_RocketPlayer_Damaged(Notification notification)
	{
		PlayOneShot("shut_down1");
	}
	
	void On_UI_Option_Changed(Notification notification)
	{
		bgm = bool.Parse(PlayerPrefs.GetString("bgm","true"));
		sound = bool.Parse(PlayerPrefs.GetString("sound","true"));
	}
	
	IEnumerator SoundPlayingCoroutine(object obj)
	{
		string name = (string)obj;
		playingDict[name] = true;
		yield return new WaitForSeconds(0.06f);
		playingDict[name] = false;
	}

}
