/*
 * Checks the title scene: loading the save, the login request it sends to a local test server, the
 * touch-to-start timing, and cycling the camera views with the race cameras that follow the
 * title's cars. The first test writes a save to "mg.bin" and then empties the in-memory account,
 * so the values it asserts must come from loading that file. TestServer answers the login;
 * TakeRequest returns the raw request line that was sent.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
	/// <summary>
	/// Read on every use, so each assertion sees the mode after the latest click.
	/// </summary>
	static Camera_MODE Mode { get { return DataManager.Instance.m_eCameraMode; } }

	[Fact]
	public void StartUpLoadsTheSaveLogsInAndBlinksTouchToStartAfterThreeSeconds()
	{
		// Saved with play count 4; the login then reports count=5 and the account holds 5, so
		// loading adds one.
		Account.m_nPlayCount = 4;
		Account.m_bSoundOption = false;
		DataManager.Instance.GetSaveData().SetAccount(Account);
		DataManager.Instance.GetSaveData().SaveGameData(DataManager.Instance.GetSaveData(), "mg.bin");
		DataManager.Instance.SetAccount(new Account());
		// The UI culture sets the account location; fr-FR gives "fr".
		CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
		using TestServer pServer = new TestServer("1002|5");

		Player.LoadScene("Title");
		Run(2.9f);
		UILabel lbTouch = Find<UILabel>("btnTouchToStart");
		Assert.False(lbTouch.enabled);
		Assert.Equal("GET http://game-server.example/mergerace/loginAccount.php?id=" + SystemInfo.deviceUniqueIdentifier + "&ver=1.0.0&count=5&device=android HTTP/1.1", pServer.TakeRequest());
		Assert.False(Account.m_bSoundOption);
		Assert.Equal(5, Account.m_nPlayCount);
		Assert.Equal("fr", Account.GetLocation());

		// The label stays hidden until 3 seconds, is on at 3.1 and off again at 3.6, so it blinks.
		Run(0.2f);
		Assert.True(lbTouch.enabled);
		Run(0.5f);
		Assert.False(lbTouch.enabled);
		// The reply arrives asynchronously, and its first field becomes the message ID.
		RunUntil(() => PHP.Instance.m_bRecvComplete);
		Assert.Equal(1002, PHP.Instance.m_nMsgID);
	}

	[Fact]
	public void ANewPlayerLogsInWithCountOneAndTheEnglishLocation()
	{
		using TestServer pServer = new TestServer("1002|1");
		Player.LoadScene("Title");
		Run(FRAME);
		Assert.Contains("&count=1&", pServer.TakeRequest());
		Assert.Equal(1, Account.m_nPlayCount);
		Assert.Equal("us", Account.GetLocation());
	}

	[Fact]
	public void TouchToStartOpensThePlaySceneOnlyAfterThreeSeconds()
	{
		Player.LoadScene("Title");
		// A click at 2.5 seconds is ignored and the title stays; only after 3 seconds does a click
		// load the play scene.
		Run(2.5f);
		Click("btnTouchToStart");
		Assert.NotNull(Find<Title>("UI Root"));
		Assert.Equal(0, Account.GetGold());

		Run(0.6f);
		Click("btnTouchToStart");
		Run(FRAME);
		Assert.NotNull(Find<PlayManager>("UI Root"));
		Assert.Equal(Camera_MODE.NORMAL, Mode);
	}

	[Fact]
	public void ChangeCameraCyclesTheGameBackAndFreeViews()
	{
		Player.LoadScene("Title");
		Run(FRAME);
		// The title starts in free view; each click goes on from free to game to back, then back
		// to free.
		Assert.Equal(Camera_MODE.e_FREE, Mode);

		Click("btnChangeCamera");
		Assert.Equal(Camera_MODE.e_GAME, Mode);
		Assert.Null(GameObject.Find("CameraView"));

		Click("btnChangeCamera");
		Assert.Equal(Camera_MODE.e_BACK, Mode);
		Assert.NotNull(GameObject.Find("Camera7"));

		Click("btnChangeCamera");
		Assert.Equal(Camera_MODE.e_FREE, Mode);
	}

	[Fact]
	public void WithoutCarsTheBackViewFallsBackToTheGameView()
	{
		Player.LoadScene("Title");
		// Clearing the car array before the first frame leaves the back view nothing to ride, so
		// two clicks stop at game view.
		Array.Clear(Find<Title>("UI Root").m_objRaceCar);
		Run(FRAME);

		Click("btnChangeCamera");
		Click("btnChangeCamera");
		Assert.Equal(Camera_MODE.e_GAME, Mode);
		Assert.Null(GameObject.Find("CameraView"));
	}

	[Fact]
	public void RaceCamerasLookAtACarPickAgainAndTheBackViewRidesIt()
	{
		Player.LoadScene("Title");
		Run(1f);
		CameraController pView = Find<CameraController>("CameraView");
		GameObject[] objCars = Find<Title>("UI Root").m_objRaceCar;
		// The active race camera aims at one of the title's cars within 0.05 of a unit vector.
		GameObject objCamera = Array.Find(pView.m_Camera, obj => obj.activeSelf);
		GameObject objTarget = objCamera.GetComponent<CameraManager>().m_objTargetCar;
		Assert.Contains(objTarget, objCars);
		Vector3 vLook = (objTarget.transform.position - objCamera.transform.position).normalized;
		Assert.True(Vector3.Distance(vLook, objCamera.transform.rotation * Vector3.forward) < 0.05f);

		// With its target cleared, a camera has a target again within 5 seconds.
		objCamera.GetComponent<CameraManager>().m_objTargetCar = null;
		Run(5f);
		Assert.NotNull(Array.Find(pView.m_Camera, obj => obj.activeSelf).GetComponent<CameraManager>().m_objTargetCar);

		// Camera index 7, the back view, is parented to a car and keeps the local offset (0, 15,
		// -50), so it moves with the car.
		Find<Title>("UI Root").SetChangeCamera(0);
		Transform pBack = pView.m_Camera[7].transform;
		Assert.Contains(pBack.parent.gameObject, objCars);
		Vector3 vStart = pBack.position;
		Run(1f);
		Assert.True(Vector3.Distance(vStart, pBack.position) > 10f);
		Assert.True(Vector3.Distance(pBack.parent.position + pBack.parent.rotation * new Vector3(0f, 15f, -50f), pBack.position) < 0.01f);
	}
}
