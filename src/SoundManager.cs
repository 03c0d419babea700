/*
 * Plays the game's sound effects and background music through AudioSource components added to one
 * lazily created SoundManager object. The Instance getter creates that object on first use and
 * then runs LoadSound, which fills the static clip fields from Resources. Each named Play...Sound
 * method keeps its own sources, adding them on the first call and replaying them after. The
 * PlayAudioClip and PlayAudioClipBGM overloads take any clip, honour the account's sound or music
 * option, and borrow a source through GetIdleSource. StopSound finds sources by clip, so it
 * reaches sources from either path.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour 
{
	/// <summary>
	/// Cleared in OnApplicationQuit and in the finalizer, so the next Instance access builds a
	/// fresh object.
	/// </summary>
	private static SoundManager s_Instance = null;

	public static AudioClip[] m_acSndRun = new AudioClip[2];
	public static AudioClip[] m_acSndSkid = new AudioClip[3];

	public static AudioClip m_acSndGoal;
	static AudioClip m_acSndMerge;
	static AudioClip m_acSndQuickBuyCar;
	static AudioClip m_acSndBoxOpen;
	static AudioClip m_acSndTrashCan;
	static AudioClip m_acSndStartEngine;
	static AudioClip m_acSndStopCar;
	static AudioClip m_acSndMoveCar;

	AudioSource[] m_asSndRun = new AudioSource[2];
	AudioSource[] m_asSndSkid = new AudioSource[3];
	AudioSource m_asSndMerge;
	AudioSource m_asSndQuickBuyCar;
	AudioSource m_asSndBoxOpen;
	AudioSource m_asSndTrashCan;
	/// <summary>
	/// Three sources let up to three engine starts overlap; m_nStartEngineIndex chooses which one
	/// plays next.
	/// </summary>
	AudioSource[] m_asSndStartEngine = new AudioSource[3];
	AudioSource m_asSndStopCar;
	AudioSource m_asSndMoveCar;

	int m_nStartEngineIndex;

	public SoundManager()
	{
		if (s_Instance != null)
			return;
	}

	~SoundManager()
	{
		s_Instance = null;
	}

	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	public static SoundManager Instance
	{
		get {
			if (s_Instance == null) {

				// s_Instance is set before LoadSound runs, so the Instance calls inside LoadSound
				// return this object instead of creating another.
				s_Instance = new GameObject("SoundManager").AddComponent<SoundManager>();
				LoadSound ();
			}
			return s_Instance;
		}
	}

	/// <summary>
	/// Resources.Load returns null for a missing path, so a missing file leaves its field null
	/// rather than throwing. Each line goes through Instance because LoadAudioClip is an instance
	/// method.
	/// </summary>
	public static void LoadSound()
	{
		m_acSndGoal = Instance.LoadAudioClip ("Sound/snd_goal");
		m_acSndRun[0] = Instance.LoadAudioClip ("Sound/snd_run_01");
		m_acSndRun[1] = Instance.LoadAudioClip ("Sound/snd_run_02");
		m_acSndSkid[0] = Instance.LoadAudioClip ("Sound/snd_skid_01");
		m_acSndSkid[1] = Instance.LoadAudioClip ("Sound/snd_skid_02");
		m_acSndSkid[2] = Instance.LoadAudioClip ("Sound/snd_skid_03");
		m_acSndMerge = Instance.LoadAudioClip ("Sound/snd_merge");
		m_acSndMoveCar = Instance.LoadAudioClip ("Sound/snd_movecar");
		m_acSndQuickBuyCar = Instance.LoadAudioClip ("Sound/snd_quickbuycar");
		m_acSndBoxOpen = Instance.LoadAudioClip ("Sound/snd_boxopen");
		m_acSndTrashCan = Instance.LoadAudioClip ("Sound/snd_trashcan");
		m_acSndStartEngine = Instance.LoadAudioClip ("Sound/snd_startengine");
		m_acSndStopCar = Instance.LoadAudioClip ("Sound/snd_stopcar");
	}

	public void PlayRunSound(int nIndex)
	{
		// Unity's bool conversion treats a missing or destroyed source as false, so the source is
		// built on first use. nIndex must be 0 or 1, or the array access throws.
		if (!m_asSndRun [nIndex])
		{
			m_asSndRun [nIndex] = gameObject.AddComponent<AudioSource> ();
			m_asSndRun [nIndex].loop = false;
			m_asSndRun [nIndex].playOnAwake = false;
			m_asSndRun [nIndex].clip = m_acSndRun [nIndex];
			m_asSndRun [nIndex].spatialBlend = 0.5f;
		}
		// Play restarts this one source, so a second call during playback cuts off the first.
		m_asSndRun [nIndex].Play ();

	}

	public void PlaySkidSound(int nIndex)
	{
		// nIndex picks one of three skid clips and must lie in 0 to 2. Each index owns its own
		// source.
		if (!m_asSndSkid [nIndex])
		{
			m_asSndSkid [nIndex] = gameObject.AddComponent<AudioSource> ();
			m_asSndSkid [nIndex].loop = false;
			m_asSndSkid [nIndex].playOnAwake = false;
			m_asSndSkid [nIndex].clip = m_acSndSkid [nIndex];
			m_asSndSkid [nIndex].spatialBlend = 0.5f;
		}
		m_asSndSkid [nIndex].Play ();
	}

	public void PlayMergeSound()
	{
		if (!m_asSndMerge)
		{
			m_asSndMerge = gameObject.AddComponent<AudioSource> ();
			m_asSndMerge.loop = false;
			m_asSndMerge.playOnAwake = false;
			m_asSndMerge.clip = m_acSndMerge;
			m_asSndMerge.spatialBlend = 0.5f;
		}
		m_asSndMerge.Play ();
	}

	public void PlayQuickBuyCarSound()
	{
		if (!m_asSndQuickBuyCar)
		{
			m_asSndQuickBuyCar = gameObject.AddComponent<AudioSource> ();
			m_asSndQuickBuyCar.loop = false;
			m_asSndQuickBuyCar.playOnAwake = false;
			m_asSndQuickBuyCar.clip = m_acSndQuickBuyCar;
			m_asSndQuickBuyCar.spatialBlend = 0.5f;
		}
		m_asSndQuickBuyCar.Play ();
	}

	public void PlayBoxOpenSound()
	{
		if (!m_asSndBoxOpen)
		{
			m_asSndBoxOpen = gameObject.AddComponent<AudioSource> ();
			m_asSndBoxOpen.loop = false;
			m_asSndBoxOpen.playOnAwake = false;
			m_asSndBoxOpen.clip = m_acSndBoxOpen;
			m_asSndBoxOpen.spatialBlend = 0.5f;
		}
		m_asSndBoxOpen.Play ();
	}

	public void PlayTrashCanSound()
	{
		if (!m_asSndTrashCan)
		{
			m_asSndTrashCan = gameObject.AddComponent<AudioSource> ();
			m_asSndTrashCan.loop = false;
			m_asSndTrashCan.playOnAwake = false;
			m_asSndTrashCan.clip = m_acSndTrashCan;
			m_asSndTrashCan.spatialBlend = 0.5f;
		}
		m_asSndTrashCan.Play ();
	}

	public void PlayStartEngineSound()
	{
		if (!m_asSndStartEngine [m_nStartEngineIndex])
		{
			m_asSndStartEngine [m_nStartEngineIndex] = gameObject.AddComponent<AudioSource> ();
			m_asSndStartEngine [m_nStartEngineIndex].loop = false;
			m_asSndStartEngine [m_nStartEngineIndex].playOnAwake = false;
			m_asSndStartEngine [m_nStartEngineIndex].clip = m_acSndStartEngine;
			m_asSndStartEngine [m_nStartEngineIndex].spatialBlend = 0.5f;
		}
		m_asSndStartEngine [m_nStartEngineIndex].Play ();

		// Advances round-robin, so calls use sources 0, 1, 2, 0 and so on. A fourth rapid start
		// restarts the source of the first.
		m_nStartEngineIndex++;
		if(m_nStartEngineIndex >= 3)
		{
			m_nStartEngineIndex = 0;
		}
	}

	public void PlayStopCarSound()
	{
		if (!m_asSndStopCar)
		{
			m_asSndStopCar = gameObject.AddComponent<AudioSource> ();
			m_asSndStopCar.loop = false;
			m_asSndStopCar.playOnAwake = false;
			m_asSndStopCar.clip = m_acSndStopCar;
			m_asSndStopCar.spatialBlend = 0.5f;
		}
		m_asSndStopCar.Play ();
	}

	public void PlayMoveCarSound()
	{
		if (!m_asSndMoveCar)
		{
			m_asSndMoveCar = gameObject.AddComponent<AudioSource> ();
			m_asSndMoveCar.loop = false;
			m_asSndMoveCar.playOnAwake = false;
			m_asSndMoveCar.clip = m_acSndMoveCar;
			m_asSndMoveCar.spatialBlend = 0.5f;
		}
		m_asSndMoveCar.Play ();
	}

	public void StopSound(AudioClip ac)
	{
		// Stops every source on this object that holds the clip, whether a named method,
		// GetIdleSource or a BGM call added it.
		foreach (AudioSource _soundComponent in gameObject.GetComponents<AudioSource> ()) {
			if (_soundComponent.clip == ac) {
				_soundComponent.Stop();
			}
		}
	}

	private void PlayDefaultSound(AudioClip ac, bool bLoop = false)
	{
		// Follows the same steps as the two-argument PlayAudioClip: it is gated by the sound
		// option, then configures and plays a borrowed source.
		if (!DataManager.Instance.GetAccount().m_bSoundOption) {
			return;
		}

		AudioSource _soundComponent = GetIdleSource(ac);
		_soundComponent.loop = bLoop;
		_soundComponent.playOnAwake = false;
		_soundComponent.clip = ac;
		_soundComponent.spatialBlend = 0.5f;
		_soundComponent.Play();
	}

	/// <summary>
	/// A source that has finished this clip is played again, so the sources added by the play methods
	/// below do not pile up on this object; a new one is added only while the others still play.
	/// </summary>
	AudioSource GetIdleSource(AudioClip ac)
	{
		foreach (AudioSource _soundComponent in gameObject.GetComponents<AudioSource> ()) {
			if (_soundComponent.clip == ac && !_soundComponent.isPlaying) {
				_soundComponent.volume = 1.0f;
				return _soundComponent;
			}
		}
		return gameObject.AddComponent <AudioSource>();
	}

	public AudioClip LoadAudioClip( string strAudio)
	{
		// Because the AudioClip type is requested, a resource of another type at that path also
		// yields null.
		Object objVoice = Resources.Load (strAudio, typeof(AudioClip));
		return objVoice as AudioClip;
	}

	public void PlayAudioClipBGM(AudioClip acSound, float fVolume)
	{
		// Gated by the music option, unlike the effect overloads below, which check the sound
		// option.
		if (!DataManager.Instance.GetAccount().m_bMusicOption) {
			return;
		}

		AudioSource _soundComponent = GetIdleSource(acSound);
		_soundComponent.loop = true;
		_soundComponent.playOnAwake = false;
		_soundComponent.clip = acSound;
		_soundComponent.spatialBlend = 0.5f;
		// Set after GetIdleSource, so it overrides the 1.0 that GetIdleSource gives a reused
		// source.
		_soundComponent.volume = fVolume;
		_soundComponent.Play();
	}

	public void PlayAudioClipBGM(AudioClip acSound)
	{
		if (!DataManager.Instance.GetAccount().m_bMusicOption) {
			return;
		}

		// With no volume argument, a reused source plays at the 1.0 that GetIdleSource sets.
		AudioSource _soundComponent = GetIdleSource(acSound);
		_soundComponent.loop = true;
		_soundComponent.playOnAwake = false;
		_soundComponent.clip = acSound;
		_soundComponent.spatialBlend = 0.5f;

		_soundComponent.Play();
	}

	public void PlayAudioClip(AudioClip acSound, bool bLoop = false)
	{
		if (!DataManager.Instance.GetAccount().m_bSoundOption) {
			return;
		}

		// A source still playing is not reused, so overlapping plays do not cut each other off.
		AudioSource _soundComponent = GetIdleSource(acSound);
		_soundComponent.loop = bLoop;
		_soundComponent.playOnAwake = false;
		_soundComponent.clip = acSound;
		_soundComponent.spatialBlend = 0.5f;
		_soundComponent.Play();
	}

	public void PlayAudioClip(AudioClip acSound, float fVolume, bool bLoop = false)
	{
		if (!DataManager.Instance.GetAccount().m_bSoundOption) {
			return;
		}

		AudioSource _soundComponent = GetIdleSource(acSound);
		_soundComponent.loop = bLoop;
		_soundComponent.playOnAwake = false;
		_soundComponent.clip = acSound;
		_soundComponent.spatialBlend = 0.5f;
		_soundComponent.volume = fVolume;
		_soundComponent.Play();
	}

	/// <summary>
	/// Differs from the overload above only in parameter order; both set loop and volume.
	/// </summary>
	public void PlayAudioClip(AudioClip acSound, bool bLoop, float fVolume)
	{
		if (!DataManager.Instance.GetAccount().m_bSoundOption) {
			return;
		}

		AudioSource _soundComponent = GetIdleSource(acSound);
		_soundComponent.loop = bLoop;
		_soundComponent.playOnAwake = false;
		_soundComponent.clip = acSound;
		_soundComponent.spatialBlend = 0.5f;
		_soundComponent.volume = fVolume;
		_soundComponent.Play();
	}

	public void PlayAudioClip(AudioClip acSound, bool bLoop, bool bAwake, float fPanLevel, float fVolume)
	{
		if (!DataManager.Instance.GetAccount().m_bSoundOption) {
			return;
		}

		AudioSource _soundComponent = GetIdleSource(acSound);
		_soundComponent.loop = bLoop;
		_soundComponent.playOnAwake = bAwake;
		_soundComponent.clip = acSound;
		// fPanLevel becomes spatialBlend, where 0 is fully 2D and 1 fully 3D; every other play
		// path fixes it at 0.5.
		_soundComponent.spatialBlend = fPanLevel;
		_soundComponent.volume = fVolume;
		_soundComponent.Play();
	}
}
