using System;
using UnityEngine;

public class Title : MonoBehaviour
{
	public GameObject m_objCameraView;
	public GameObject m_objRaceDeco;

	public UILabel lbTouchtoStart;

	private bool m_bStart;
	private float m_fStartTime;
	private float m_fBlinkTime;
	private float m_fCameraTime = 5.0f;

	public GameObject[] m_objRaceCar = new GameObject[15];

	private AudioClip m_acBGM;
	private AudioClip m_acSndStartEngine;
	private AudioClip m_acSndStopCar;

	// Use this for initialization
	void Start () 
	{
		string strOSType = "android";

	#if UNITY_EDITOR
		strOSType = "android";
	#elif UNITY_IPHONE
		strOSType = "ios";
	#elif UNITY_ANDROID
		strOSType = "android"; //안드로이드
	#endif

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		string uuid = SystemInfo.deviceUniqueIdentifier;
		DataManager.Instance.SetIdentifier (uuid);
		DataManager.Instance.m_nGameState = 1;
		if (DataManager.Instance.GetSaveData ().IsHaveFile ("mg.bin") == true) 
		{
			SaveData saveData = DataManager.Instance.GetSaveData().LoadGameData<SaveData>("mg.bin");
			DataManager.Instance.SetAccount(saveData.GetAccount());

			int nPlayCount = ++DataManager.Instance.GetAccount().m_nPlayCount;
            PHP.Instance.SendPacket("http://game-server.example/mergerace/loginAccount.php" + "?id=" + uuid + "&ver=1.0.0&count=" + nPlayCount.ToString() + "&device=" + strOSType, true);

		}
		else
		{
			DataManager.Instance.GetAccount().m_nPlayCount = 1;
			PHP.Instance.SendPacket("http://game-server.example/mergerace/loginAccount.php" + "?id=" + uuid + "&ver=1.0.0&count=1&device=" + strOSType, true);
		}

		SystemLanguage systemLanguage = Application.systemLanguage;
		if (systemLanguage == SystemLanguage.Afrikaans)
		{
			DataManager.Instance.GetAccount().SetLocation("africa");
		}
		else if (systemLanguage == SystemLanguage.Arabic)
		{
			DataManager.Instance.GetAccount().SetLocation("Arab");
		}
		else if (systemLanguage == SystemLanguage.Basque)
		{
			DataManager.Instance.GetAccount().SetLocation("Basque");
		}
		else if (systemLanguage == SystemLanguage.Belarusian)
		{
			DataManager.Instance.GetAccount().SetLocation("by");
		}
		else if (systemLanguage == SystemLanguage.Bulgarian)
		{
			DataManager.Instance.GetAccount().SetLocation("bg");
		}
		else if (systemLanguage == SystemLanguage.Catalan)
		{
			DataManager.Instance.GetAccount().SetLocation("Catalan");
		}
		else if (systemLanguage == SystemLanguage.Chinese)
		{
			DataManager.Instance.GetAccount().SetLocation("cn");
		}
		else if (systemLanguage == SystemLanguage.Czech)
		{
			DataManager.Instance.GetAccount().SetLocation("cz");
		}
		else if (systemLanguage == SystemLanguage.Danish)
		{
			DataManager.Instance.GetAccount().SetLocation("da");
		}
		else if (systemLanguage == SystemLanguage.Dutch)
		{
			DataManager.Instance.GetAccount().SetLocation("nl");
		}
		else if (systemLanguage == SystemLanguage.English)
		{
			DataManager.Instance.GetAccount().SetLocation("us");
		}
		else if (systemLanguage == SystemLanguage.Estonian)
		{
			DataManager.Instance.GetAccount().SetLocation("et");
		}
		else if (systemLanguage == SystemLanguage.Faroese)
		{
			DataManager.Instance.GetAccount().SetLocation("fo");
		}
		else if (systemLanguage == SystemLanguage.Finnish)
		{
			DataManager.Instance.GetAccount().SetLocation("fi");
		}
		else if (systemLanguage == SystemLanguage.French)
		{
			DataManager.Instance.GetAccount().SetLocation("fr");
		}
		else if (systemLanguage == SystemLanguage.German)
		{
			DataManager.Instance.GetAccount().SetLocation("de");
		}
		else if (systemLanguage == SystemLanguage.Greek)
		{
			DataManager.Instance.GetAccount().SetLocation("el");
		}
		else if (systemLanguage == SystemLanguage.Hebrew)
		{
			DataManager.Instance.GetAccount().SetLocation("he");
		}
		else if (systemLanguage == SystemLanguage.Hungarian)
		{
			DataManager.Instance.GetAccount().SetLocation("hu");
		}
		else if (systemLanguage == SystemLanguage.Icelandic)
		{
			DataManager.Instance.GetAccount().SetLocation("is");
		}
		else if (systemLanguage == SystemLanguage.Indonesian)
		{
			DataManager.Instance.GetAccount().SetLocation("id");
		}
		else if (systemLanguage == SystemLanguage.Italian)
		{
			DataManager.Instance.GetAccount().SetLocation("it");
		}
		else if (systemLanguage == SystemLanguage.Japanese)
		{
			DataManager.Instance.GetAccount().SetLocation("jp");
		}
		else if (systemLanguage == SystemLanguage.Korean)
		{
			DataManager.Instance.GetAccount().SetLocation("kr");
		}
		else if (systemLanguage == SystemLanguage.Latvian)
		{
			DataManager.Instance.GetAccount().SetLocation("lv");
		}
		else if (systemLanguage == SystemLanguage.Lithuanian)
		{
			DataManager.Instance.GetAccount().SetLocation("lt");
		}
		else if (systemLanguage == SystemLanguage.Norwegian)
		{
			DataManager.Instance.GetAccount().SetLocation("no");
		}
		else if (systemLanguage == SystemLanguage.Polish)
		{
			DataManager.Instance.GetAccount().SetLocation("pl");
		}
		else if (systemLanguage == SystemLanguage.Portuguese)
		{
			DataManager.Instance.GetAccount().SetLocation("pt");
		}
		else if (systemLanguage == SystemLanguage.Romanian)
		{
			DataManager.Instance.GetAccount().SetLocation("ro");
		}
		else if (systemLanguage == SystemLanguage.Russian)
		{
			DataManager.Instance.GetAccount().SetLocation("ru");
		}
		else if (systemLanguage == SystemLanguage.SerboCroatian)
		{
			DataManager.Instance.GetAccount().SetLocation("sh");
		}
		else if (systemLanguage == SystemLanguage.Slovak)
		{
			DataManager.Instance.GetAccount().SetLocation("sk");
		}
		else if (systemLanguage == SystemLanguage.Slovenian)
		{
			DataManager.Instance.GetAccount().SetLocation("si");
		}
		else if (systemLanguage == SystemLanguage.Spanish)
		{
			DataManager.Instance.GetAccount().SetLocation("es");
		}
		else if (systemLanguage == SystemLanguage.Swedish)
		{
			DataManager.Instance.GetAccount().SetLocation("sv");
		}
		else if (systemLanguage == SystemLanguage.Thai)
		{
			DataManager.Instance.GetAccount().SetLocation("th");
		}
		else if (systemLanguage == SystemLanguage.Turkish)
		{
			DataManager.Instance.GetAccount().SetLocation("tr");
		}
		else if (systemLanguage == SystemLanguage.Ukrainian)
		{
			DataManager.Instance.GetAccount().SetLocation("uk");
		}
		else if (systemLanguage == SystemLanguage.Vietnamese)
		{
			DataManager.Instance.GetAccount().SetLocation("vi");
		}
		else if (systemLanguage == SystemLanguage.Unknown)
		{
			DataManager.Instance.GetAccount().SetLocation("Unknown");
		}

		LoadSound();
		InitVariable();
	}

	void InitVariable()
	{
		lbTouchtoStart.enabled = false;

		SetChangeCamera (1);
	}

	void LoadSound()
	{
		m_acSndStartEngine = SoundManager.Instance.LoadAudioClip("Sound/snd_startengine");
		m_acSndStopCar = SoundManager.Instance.LoadAudioClip ("Sound/snd_stopcar");
	}

	// Update is called once per frame
	void Update () 
	{
		UpdateCamera ();

		UpdateStart ();
	}

	void UpdateCamera()
	{
		m_fCameraTime += Time.deltaTime;

		if (m_fCameraTime > 5.0f) 
		{
			m_fCameraTime = 0;

			int nRand = UnityEngine.Random.Range (0, 100);
			if (nRand < 30) 
			{
				SetChangeCamera (0);
			}
			else if (nRand >= 30) 
			{
				SetChangeCamera (1);
			}
		}
	}


	void UpdateStart()
	{
		if (m_bStart == false) 
		{
			m_fStartTime += Time.deltaTime;
			if (m_fStartTime > 3.0f) 
			{
				m_fStartTime = 0f;
				m_bStart = true;
				lbTouchtoStart.enabled = true;
			}
		}

		if (m_bStart == true) 
		{
			if (lbTouchtoStart.enabled == true) 
			{
				m_fBlinkTime += Time.deltaTime;
				if (m_fBlinkTime > 0.5f) 
				{
					m_fBlinkTime = 0f;
					lbTouchtoStart.enabled = false;
				}
			}
			else if (lbTouchtoStart.enabled == false) 
			{
				m_fBlinkTime += Time.deltaTime;
				if (m_fBlinkTime > 0.5f) 
				{
					m_fBlinkTime = 0f;
					lbTouchtoStart.enabled = true;
				}
			}
		}
	}


	public void OnPressToStart()
	{
		if (m_bStart == false)
			return;

		Application.LoadLevel ("PlayScene");
	}

	public GameObject GetRaceCar(int nIndex)
	{
		return m_objRaceCar [nIndex];
	}

	public void SetChangeCamera(int nMode)
	{
		if (nMode == 0) 
		{
			DataManager.Instance.m_eCameraMode = Camera_MODE.e_BACK;
			m_objRaceDeco.SetActive (true);
			m_objCameraView.SetActive (true);
			m_objCameraView.GetComponent<CameraController> ().InitRaceCar ();
		}
		else if (nMode == 1) 
		{
			DataManager.Instance.m_eCameraMode = Camera_MODE.e_FREE;
			m_objRaceDeco.SetActive (true);
			m_objCameraView.SetActive (true);
			m_objCameraView.GetComponent<CameraController> ().InitRaceCar ();
		}
	}

	public void OnPressChangeCamera()
	{
		++DataManager.Instance.m_eCameraMode;
		if ((int)DataManager.Instance.m_eCameraMode >= 3) 
		{
			DataManager.Instance.m_eCameraMode = Camera_MODE.e_GAME;
		} 

		if (DataManager.Instance.m_eCameraMode == Camera_MODE.e_BACK) 
		{
			if (m_objCameraView.GetComponent<CameraController> ().GetRaceCarMaxIndex () <= 0) 
			{
				DataManager.Instance.m_eCameraMode = Camera_MODE.e_GAME;
			}
			m_objRaceDeco.SetActive (true);
			m_objCameraView.SetActive (true);
			m_objCameraView.GetComponent<CameraController> ().InitRaceCar ();
		} 

		if (DataManager.Instance.m_eCameraMode == Camera_MODE.e_FREE) 
		{
			m_objRaceDeco.SetActive (true);
			m_objCameraView.SetActive (true);
			m_objCameraView.GetComponent<CameraController> ().InitRaceCar ();
		}

		if ((int)DataManager.Instance.m_eCameraMode == 0) 
		{
			m_objCameraView.GetComponent<CameraController> ().InitBackViewCamera ();
			m_objCameraView.SetActive (false);
			m_objRaceDeco.SetActive (false);
		}
	}
}
