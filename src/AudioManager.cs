/*
 * Plays sound effects from a pool of 20 child AudioSources and background music from one separate
 * looping source. Awake builds the pool and sets the static audioManager. Most static methods
 * dereference audioManager, so one must exist before they are called; PlaySound creates one
 * through Init, and StopAllSFX returns when it is missing. A sound takes the first free slot, and
 * a coroutine frees that slot after the clip's length. Music ignores the listener volume, so
 * SetSFXVolume affects only effects, and ChangeBGM cross-fades through a coroutine kept in
 * musicFade.
 */
using UnityEngine;
using System.Collections;

public class AudioManager : MonoBehaviour
{

	public static AudioManager audioManager;
	/// <summary>
	/// Shared by all instances; each Awake replaces it with a fresh pool of 20 slots.
	/// </summary>
	private static AudioObject[] audioObject;
	public float minFallOffRange = 10.0f;
	private static Transform cam;
	private GameObject thisObj;
	/// <summary>
	/// Gates only PlayInGameSFX; PlaySound plays regardless of this flag.
	/// </summary>
	public bool playSFX = false;
	public AudioClip[] musicList;
	public AudioClip[] sfxList;

	private AudioSource musicSource;
	private bool playingMusic = false;
	private int currentTrackID = 0;
	/// <summary>
	/// The running cross-fade, kept so AddMusicSource can stop it.
	/// </summary>
	private IEnumerator musicFade;
	public static bool PlaySFX
	{
		get{return audioManager.playSFX;}
		set{audioManager.playSFX = value;}
	}


	public enum GameBGM
	{
		THEME01,
		THEME02,
		THEME03,
		KATA,
		BONUS
	}

	public enum InGameSFXIdx
	{
		JUMP,
		SLIDE,
		COIN,
		GOLD,
		SEED,
		ITEM,
		DASH,
		MAGNET,
		COLLISION,
		DESTROY_OBS,
		PIT,
		DEATH,
		REVIVE,
		TIME,
		TUNNEL,
		PET,
		KT_TRANS,
		KT_ROAR,
		KT_SHRINK,
		KT_SHAKE,
		KT_CAPTURE,
		KT_GRAB,
		KT_EAT,
		KT_CROWD,
		KT_COLLAPSE,
		KT_FOOTSTEPS,
		KT_STAMP,
		KT_SPECIAL_CHARACTER,
		ROCKET,
        MISSION
	}

	public enum MenuSFXIdx
	{
		NEXT,
		BACK,
		MAX,
		MIN,
		SCORE,
		COIN,
		PURCHASE,
		LEVELUP,
		GOT_REWARD
	}
	/// <summary>
	/// Button sounds map to the first two MenuSFXIdx values: 0 for NEXT and 1 for BACK.
	/// </summary>
	public static class ButtonSE { public const int BUTTON_DECIDE = (int)MenuSFXIdx.NEXT, BUTTON_BACK = (int)MenuSFXIdx.BACK; }

	public static AudioObject PlayInGameSFX(int idx)
	{
		// Returns null without playing when effects are off, the index is past the end of sfxList,
		// or the entry is empty; COIN is index 2, so it needs at least three entries.
		if(audioManager.playSFX && audioManager.sfxList.Length > idx && audioManager.sfxList[idx] != null)
		{
			return AudioManager.PlaySound(audioManager.sfxList[idx]);
		}
		else
		{
			return null;
		}
	}

	//Init the first time
	void Awake()
	{
		this.thisObj = this.gameObject;

		audioObject = new AudioObject[20];

		for(int i = 0; i < audioObject.Length; i++)
		{
			GameObject audioSourceInstance = new GameObject();
			audioSourceInstance.name = "AudioSource";
			AudioSource audioSource = audioSourceInstance.AddComponent<AudioSource>();
			audioSource.playOnAwake = false;
			audioSource.loop = false;
			// Pooled sources keep full volume within minFallOffRange units of the listener, which
			// matters for the positional PlaySound overload.
			audioSource.minDistance = minFallOffRange;
			
			Transform _thisT = audioSourceInstance.transform;
			_thisT.parent = thisObj.transform;
			
			audioObject[i] = new AudioObject (audioSource, _thisT);
      	}

		AudioListener.volume = 0.80f;
		
		if(audioManager == null)
		{
			audioManager = this;
		}			
	}
	
	//Can be used to re-init without touching the settings
	public static void Init()
	{
		if(audioManager == null)
		{
			GameObject audioManagerObject = new GameObject();
			audioManagerObject.name = "AudioManager";
			// AddComponent runs the new component's Awake immediately, so the pool and
			// audioManager are set when Init returns.
			audioManager = audioManagerObject.AddComponent<AudioManager>();
		}	
	}

	//Ability to play BGM
	public static void PlayMusic() {
				PlayMusic(0);
		}

	public static void PlayMusic(int trackId) {

		// Ignored while music is already playing; ChangeBGM is the way to switch tracks.
		if (!audioManager.playingMusic) {
			if (audioManager.musicList != null && audioManager.musicList.Length > 0) {
				audioManager.currentTrackID = trackId;
				audioManager.playingMusic = true;
				audioManager.AddMusicSource ();
			}
		}
	}

	public static void StopMusic()
	{
		if (audioManager.playingMusic) 
		{
			if(audioManager.musicSource != null)
			{
				// Destroying the music object leaves musicSource null afterwards, so the next
				// PlayMusic builds a new one in AddMusicSource.
				audioManager.playingMusic = false;
				audioManager.DestroyMusicSource();
			}
		}
	}





	//Ability to stop all the sfx
	public static void StopAllSFX()
	{
		if(audioManager == null)
		{
			return;
		}
		
		foreach( AudioObject _sfx in audioObject )
		{
			if( _sfx.inUse )
			{
				_sfx.source.Stop();
			}
			_sfx.inUse = false;
		}
	}



	public void AddMusicSource()
	{
		// Stops a fade in progress so it cannot change the volume or clip of the new track; the
		// coroutines that free the sound effect slots keep running.
		if (musicFade != null) this.StopCoroutine(musicFade);

		if(musicSource == null)
		{

			GameObject audioSourceInstance = new GameObject();
			
			audioSourceInstance.name = "MusicSource";
			
			musicSource = audioSourceInstance.AddComponent<AudioSource>();
		}
		
		musicSource.loop = true;
		musicSource.playOnAwake = false;
		musicSource.ignoreListenerVolume = true;
		musicSource.clip = musicList[this.currentTrackID];
		musicSource.Play();
	}

	public static void ChangeBGM(int trackId, float fadeTime)
	{
		if (audioManager.musicList != null && audioManager.musicList.Length > 0) 
		{
			// With no music running, the new track starts at full volume without a fade.
			if(!audioManager.playingMusic || audioManager.musicSource == null)
			{
				PlayMusic(trackId);
			}
			else
			{
				audioManager.playingMusic = true;
				audioManager.StartCoroutine (audioManager.musicFade = audioManager.ChangeMusicSource(trackId, fadeTime));
			}
		}
	}
	
	public IEnumerator ChangeMusicSource(int trackId, float fadeTime)
	{
		float t = 0;

		// With fadeTime 2, rate is 0.5: the volume falls from 1 to 0 over about two seconds, the
		// clip is swapped, and the volume rises back to 1 over about two more. The final volume of
		// 1 replaces any value set through SetMusicVolume.
		float rate = 1.0f / fadeTime;

		
    	while (t < 1.0f) {
			t += Time.deltaTime * rate;
			audioManager.musicSource.volume = Mathf.Lerp(1, 0, t);
        	yield return null;
    	}

		musicSource.Stop();
		
		this.currentTrackID = trackId;
		
		musicSource.clip = musicList[this.currentTrackID];
		
		musicSource.Play();

		t = 0.0F;
		while (t < 1.0f) {
			t += Time.deltaTime * rate;
			audioManager.musicSource.volume = Mathf.Lerp(0, 1, t);
			yield return null;
			
		}
	}

	
	public void DestroyMusicSource()
	{
		Destroy(this.musicSource.gameObject);
	}


	#region Methods
	private static int GetUnusedAudioObject()
	{
		for( int i = 0; i < audioObject.Length; i++ )
		{
			if( !audioObject[i].inUse )
			{
				return i;
			}
		}
		// When all 20 slots are busy, slot 0 is reused and whatever it was playing is cut off.
		return 0;
	}
	
	
	
	public static AudioObject PlaySound(AudioClip clip, Vector3 pos)
	{
		//Initialize the AudioManager if it hasn't been already
		if(audioManager == null)
		{
			Init();
		}
		
		int id = GetUnusedAudioObject();
		audioObject[id].inUse = true;
		// Moving the slot's transform places the clip for distance falloff; the other overload
		// leaves the slot wherever it was last placed.
		audioObject[id].thisT.position = pos;
		audioObject[id].source.clip = clip;
		audioObject[id].source.Play();
				
		// The slot is freed after the clip's length, counted in scaled game time by
		// WaitForSeconds.
		audioManager.StartCoroutine(audioManager.ClearAudioObject(id, audioObject[id].source.clip.length));
		return audioObject[id];
	}
	
	public static AudioObject PlaySound(AudioClip clip)
	{
		//Initialize the AudioManager if it hasn't been already
		if(audioManager == null)
		{
			Init();
		}
		
		int id = GetUnusedAudioObject();
		audioObject[id].inUse = true;
		audioObject[id].source.clip = clip;
		
		audioObject[id].source.Play();
		
		audioManager.StartCoroutine(audioManager.ClearAudioObject(id, audioObject[id].source.clip.length));
		return audioObject[id];
	}
	
	private static IEnumerator SoundRoutine2D(int ID, float duration)
	{
		while (duration > 0)
		{
			duration -= Time.deltaTime;
			yield return null;
		}
		audioManager.StartCoroutine(audioManager. ClearAudioObject(ID, 0));
	}
	
	private IEnumerator ClearAudioObject(int ID, float duration)
	{
		yield return new WaitForSeconds(duration);
		audioObject[ID].inUse = false;
	}

	public static void SetSFXVolume(float val)
	{
		AudioListener.volume = val;
	}

	public static void SetMusicVolume(float val)
	{
		if(audioManager != null && audioManager.musicSource != null)
		{
			audioManager.musicSource.volume = val;
		}
	}
	#endregion
}

[System.Serializable]
public class AudioObject
{
	/// <summary>
	/// source plays the clip and thisT positions it. inUse keeps GetUnusedAudioObject from handing
	/// out the slot until ClearAudioObject or StopAllSFX clears the flag.
	/// </summary>
	public AudioSource source;
	public bool inUse;
	public Transform thisT;
	
	public AudioObject( AudioSource src, Transform t)
	{
		this.source = src;
		this.thisT = t;
	}
}
