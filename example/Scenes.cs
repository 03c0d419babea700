/*
 * Builds in code the object trees of the "Title" and "PlayScene" scenes, and Register pairs each
 * scene name with its builder in Player. Each builder creates GameObjects through Make and the
 * helpers on top of it, parents them, adds components and fills the public fields the game's
 * scripts read, so those scripts find their references set when they start. Title gets eight
 * cameras, three race cars and two buttons; PlayScene gets the parking zones, drop targets, merge
 * and turbo widgets, and popups that start inactive.
 */
using UnityEngine;

/// <summary>
/// Plays the part of the Unity editor's scene files: builds the objects that the "Title" and
/// "PlayScene" scenes hold, with the fields the scripts use set.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Player.RegisterScene("Title", BuildTitle);
		Player.RegisterScene("PlayScene", BuildPlayScene);
	}

	/// <summary>
	/// A null or destroyed parent leaves the object at the scene's root; components are added in
	/// the order of types.
	/// </summary>
	static GameObject Make(string strName, GameObject objParent, params System.Type[] types)
	{
		GameObject obj = new GameObject(strName);
		if (objParent)
			obj.transform.parent = objParent.transform;
		foreach (System.Type type in types)
			obj.AddComponent(type);
		return obj;
	}

	/// <summary>
	/// A tap reaches UIButtonMessage.OnClick, which sends strFunction to objTarget with this
	/// button's GameObject; for example, Zone3 sends OnPressParkingZone to the UI Root with Zone3,
	/// and PlayManager looks it up to get index 3.
	/// </summary>
	static GameObject MakeButton(string strName, GameObject objParent, GameObject objTarget, string strFunction)
	{
		GameObject obj = Make(strName, objParent, typeof(UIButton), typeof(UIButtonMessage));
		obj.GetComponent<UIButtonMessage>().target = objTarget;
		obj.GetComponent<UIButtonMessage>().functionName = strFunction;
		return obj;
	}

	static UILabel MakeLabel(string strName, GameObject objParent, string strText)
	{
		UILabel lb = Make(strName, objParent, typeof(UILabel)).GetComponent<UILabel>();
		lb.text = strText;
		return lb;
	}

	/// <summary>
	/// Clones a resource and renames it so the scene can find it by strName; unlike Make, objParent
	/// must be given.
	/// </summary>
	static GameObject MakePrefab(string strPath, string strName, GameObject objParent)
	{
		GameObject obj = Object.Instantiate(Resources.Load(strPath)) as GameObject;
		obj.name = strName;
		obj.transform.parent = objParent.transform;
		return obj;
	}

	/// <summary>
	/// A popup starts inactive, so GameObject.Find in Program's click and show commands misses it
	/// until "open" activates it; FindAny walks the whole tree and reaches it while it is closed.
	/// </summary>
	static GameObject MakePopup(string strName, GameObject objParent)
	{
		GameObject obj = Make(strName, objParent);
		obj.SetActive(false);
		return obj;
	}

	/// <summary>
	/// The goal line across the start straight, thick enough that no car passes it within a frame.
	/// </summary>
	static void MakeGoal()
	{
		GameObject obj = Make("Cube_Goal", null, typeof(Collider));
		obj.transform.position = new Vector3(-80.5f, 0f, 10f);
		obj.GetComponent<Collider>().size = new Vector3(30f, 20f, 10f);
	}

	static void BuildTitle()
	{
		Make("Main Camera", null, typeof(Camera));

		// Built before the UI Root, so its Start turns the cameras off before Title's Start picks one.
		GameObject objCameraView = Make("CameraView", null, typeof(CameraController));
		// Each CameraManager is numbered by its index i and also stored at m_Camera[i] of the
		// controller.
		for (int i = 0; i < 8; i++)
		{
			GameObject objCamera = Make("Camera" + i, objCameraView, typeof(Camera), typeof(CameraManager));
			objCamera.GetComponent<CameraManager>().m_nCameraNumber = i;
			objCameraView.GetComponent<CameraController>().m_Camera[i] = objCamera;
		}
		GameObject objRaceDeco = Make("RaceDeco", null);
		MakeGoal();

		GameObject objRoot = Make("UI Root", null, typeof(Title));
		Title pTitle = objRoot.GetComponent<Title>();
		pTitle.m_objCameraView = objCameraView;
		pTitle.m_objRaceDeco = objRaceDeco;
		for (int i = 0; i < 3; i++)
		{
			// Cars appear at (-80.5, 0, -20), the same point PlayManager.SetRaceCar uses, behind
			// the goal's position at z 10.
			pTitle.m_objRaceCar[i] = Object.Instantiate(Resources.Load("Car/RaceCar"), new Vector3(-80.5f, 0f, -20f), Quaternion.identity) as GameObject;
			// Positions 0 to 2 of car_data give the first three cars in table order.
			pTitle.m_objRaceCar[i].GetComponent<CarManager>().m_nID = DataManager.Instance.GetCarData().GetID(i);
		}
		// The start button carries its own label, so lbTouchtoStart and the button are one object;
		// both buttons send their message to the UI Root, where Title sits.
		pTitle.lbTouchtoStart = MakeButton("btnTouchToStart", objRoot, objRoot, "OnPressToStart").AddComponent<UILabel>();
		pTitle.lbTouchtoStart.text = "Touch to start";
		MakeButton("btnChangeCamera", objRoot, objRoot, "OnPressChangeCamera");
	}

	static void BuildPlayScene()
	{
		Make("Main Camera", null, typeof(Camera));
		MakeGoal();

		GameObject objRoot = Make("UI Root", null, typeof(PlayManager));
		PlayManager pPlay = objRoot.GetComponent<PlayManager>();
		pPlay.m_lbGold = MakeLabel("lbGold", objRoot, "0");

		GameObject objZones = Make("ParkingZone", objRoot);
		// Zone0 to Zone14 line up with PlayManager.m_objParkingZone and the account's zone
		// indices, and the "Car" child is found by that name in PlayManager.Start.
		for (int i = 0; i < 15; i++)
		{
			GameObject objZone = MakeButton("Zone" + i, objZones, objRoot, "OnPressParkingZone");
			objZone.AddComponent<DropUICar>();
			objZone.AddComponent<BoxManager>().m_sprBox = Make("Box", objZone, typeof(UISprite)).GetComponent<UISprite>();
			Make("Car", objZone, typeof(UISprite));
			pPlay.m_objParkingZone[i] = objZone;
		}
		// These two only take drops, through their DropUICar.
		Make("btn_StartZone", objRoot, typeof(DropUICar));
		Make("btn_TrashCan", objRoot, typeof(DropUICar));

		MergeManager pMerge = Make("Merge", objRoot, typeof(MergeManager)).GetComponent<MergeManager>();
		pMerge.m_sprCompleteCar = Make("CompleteCar", pMerge.gameObject, typeof(UISprite)).GetComponent<UISprite>();
		pMerge.m_sprMergeCar[0] = Make("MergeCar0", pMerge.gameObject, typeof(UISprite)).GetComponent<UISprite>();
		pMerge.m_sprMergeCar[1] = Make("MergeCar1", pMerge.gameObject, typeof(UISprite)).GetComponent<UISprite>();
		pMerge.m_objMergeEffect = Make("MergeEffect", pMerge.gameObject);
		pPlay.m_MergeManager = pMerge;

		// Its UIButtonMessage gets no target, so a click on it sends nothing through that
		// component.
		GameObject objHelicopter = Make("btnHelicopter", objRoot, typeof(UIButton), typeof(UIButtonMessage), typeof(HelicopterManager));
		Make("Rotor", Make("Helicopter", objHelicopter), typeof(RotorAni));

		TurboEffect pTurbo = Make("TurboEffect", objRoot, typeof(TurboEffect)).GetComponent<TurboEffect>();
		pTurbo.m_lbTurbo = MakeLabel("lbTurbo", pTurbo.gameObject, "TURBO");
		// Program's show prints this label with "(hidden)" until the turbo turns it on.
		pTurbo.m_lbTurbo.enabled = false;
		pTurbo.m_objEffectBall = Make("EffectBall", pTurbo.gameObject);
		pTurbo.m_objEffectCar = Make("EffectCar", pTurbo.gameObject);
		pTurbo.m_objEffectBall.SetActive(false);
		pTurbo.m_objEffectCar.SetActive(false);
		pTurbo.m_objParkingZone = objZones;

		pPlay.m_objPopupHelicopter = MakePopup("PopupHelicopter", objRoot);
		pPlay.m_objPopupLevelUp = MakePopup("PopupLevelUp", objRoot);
		pPlay.m_objPopupMerge = MakePopup("PopupMerge", objRoot);
		pPlay.m_objPopupTurbo = MakePopup("PopupTurbo", objRoot);

		pPlay.m_objPopupStore = MakePopup("PopupStore", objRoot);
		Make("CarGrid", Make("CarScroll", pPlay.m_objPopupStore, typeof(UIScrollView)), typeof(UIGrid), typeof(StoreCarAddList));
		Make("ItemGrid", Make("ItemScroll", pPlay.m_objPopupStore, typeof(UIScrollView)), typeof(UIGrid), typeof(StoreItemAddList));

		pPlay.m_objPopupQuest = MakePopup("PopupQuest", objRoot);
		QuestAddList pQuest = Make("QuestGrid", Make("QuestScroll", pPlay.m_objPopupQuest, typeof(UIScrollView)), typeof(UIGrid), typeof(QuestAddList)).GetComponent<QuestAddList>();
		// The quest entries go under the popup itself, not under QuestGrid, so the grid's
		// Reposition does not place them.
		for (int i = 0; i < 3; i++)
			pQuest.m_objDayQuest[i] = MakePrefab("UI/QuestList", "DailyQuest" + i, pPlay.m_objPopupQuest);

		pPlay.m_objPopupRank = MakePopup("PopupRank", objRoot);
		RankUserAddList pRank = Make("RankList", pPlay.m_objPopupRank, typeof(UIGrid), typeof(RankUserAddList)).GetComponent<RankUserAddList>();
		pRank.m_objPlayerRank = MakePrefab("UI/RankOnPlayer", "PlayerRank", pPlay.m_objPopupRank);
		pRank.m_lbRank = MakeLabel("lbRank", pPlay.m_objPopupRank, "");
		pRank.m_lbLevel = MakeLabel("lbLevel", pPlay.m_objPopupRank, "");
		pRank.m_lbName = MakeLabel("lbName", pPlay.m_objPopupRank, "");
		pRank.m_lbScore = MakeLabel("lbScore", pPlay.m_objPopupRank, "");
		pRank.m_lbMyRecord = MakeLabel("lbMyRecord", pPlay.m_objPopupRank, "");
		pRank.m_lbRegist = MakeLabel("lbRegist", pPlay.m_objPopupRank, "");
		pRank.m_btnRegist = Make("btnRegist", pPlay.m_objPopupRank, typeof(UIButton)).GetComponent<UIButton>();
	}
}
