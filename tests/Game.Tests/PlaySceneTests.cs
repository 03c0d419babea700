/*
 * Drives the play scene through real frames and checks racing, merging, moving, trashing, box
 * drops, the helicopter and the turbo effect against the account, the saved file, sprites and
 * playing sounds. Each test edits the base account first, then calls Start, because the scene
 * reads the account when it loads. After that it advances game time with Run or Drag and asserts
 * the result. Saved() checks that a change reached the save and not just memory.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlaySceneTests : GameTest
{
	/// <summary>
	/// Looked up again on every use, so after the reload in the start-zone test it returns the new
	/// scene's manager.
	/// </summary>
	static PlayManager Play { get { return Find<PlayManager>("UI Root"); } }

	/// <summary>
	/// Returns the car sprite of the parking zone named by index; tests use its enabled flag and
	/// sprite name to check what the zone shows.
	/// </summary>
	static UISprite ZoneCar(int nIndex)
	{
		return GameObject.Find("Zone" + nIndex).transform.Find("Car").GetComponent<UISprite>();
	}

	static void Start()
	{
		// The title scene loads the sounds (SoundManager's static clips) before PlayScene.
		SoundManager.LoadSound();
		Player.LoadScene("PlayScene");
		// One frame lets the scene's objects initialise before any assertion or drag.
		Run(FRAME);
	}

	[Fact]
	public void ARacingCarLapsAndPaysItsProfitAtTheGoal()
	{
		// Set before Start so the scene spawns car 1001 on the track in slot 0.
		Account.SetRaceCarID(0, 1001);
		Start();
		Run(1f);
		// A goal already pays 5 within the first second; the next one comes between 23 and 24
		// seconds, taking gold from 5 to 10.
		Assert.Equal(5, Account.GetGold());
		Assert.Equal("5", Find<UILabel>("lbProfit").text);
		Assert.True(Find<CarManager>("RaceCar(Clone)").GetComponent<AudioSource>().isPlaying);

		Run(22f);
		Assert.Equal(5, Account.GetGold());
		Run(1f);
		Assert.Equal(10, Account.GetGold());
		Assert.Equal(10, Saved().GetGold());
		// The gold label lags the account by up to a second, so it is read one second later.
		Run(1f);
		Assert.Equal("10", Play.m_lbGold.text);
		// By 90 seconds the sound manager is playing a driving clip.
		Run(90f);
		Assert.Contains(SoundManager.Instance.GetComponents<AudioSource>(), pSource => pSource.clip.name.StartsWith("snd_skid") || pSource.clip.name.StartsWith("snd_run"));
	}

	[Fact]
	public void TurboShortensTheLap()
	{
		Account.SetRaceCarID(0, 1001);
		Start();
		// With turbo on, the second payout (gold 10) comes by 18.5 seconds instead of after 23.
		Play.m_bTurbo = true;
		Run(18.5f);
		Assert.Equal(10, Account.GetGold());
	}

	[Fact]
	public void DraggingEqualCarsTogetherMergesThemIntoTheNextCar()
	{
		// Two equal cars of ID 1003 merge into 1004, the source zone empties and car index 3
		// (level 4) opens.
		Account.GetParkingZone(0).SetID(1003);
		Account.GetParkingZone(1).SetID(1003);
		Start();
		Drag("Zone0", "Zone1");

		Assert.Equal(0, Zone(0));
		Assert.Equal(1004, Zone(1));
		Assert.Equal(4, Account.GetMaxCarLevel());
		Assert.True(Account.GetCar(3).GetOpen());
		Assert.True(Play.IsActiveMerge());
		Assert.True(Playing("snd_merge"));
		MergeManager pMerge = Find<MergeManager>("Merge");
		Assert.True(pMerge.m_sprMergeCar[0].enabled);
		Assert.Equal("car_04", pMerge.m_sprCompleteCar.spriteName);
		Assert.NotNull(GameObject.Find("MergeEffect"));
		Assert.Equal("car_04", ZoneCar(1).spriteName);
		Assert.False(ZoneCar(0).enabled);
		Assert.Equal(1004, Saved().GetParkingZone(1).GetID());

		// The merge animation and effect end within a second, and the merge has raised the player
		// level to 2.
		Run(1f);
		Assert.False(pMerge.m_sprMergeCar[0].enabled);
		Assert.Null(GameObject.Find("MergeEffect"));
		Assert.Equal(2, Account.GetLevel());
	}

	[Fact]
	public void DraggingOntoAnotherZoneMovesOrSwapsTheCars()
	{
		// Zone0 starts with 1001: a drop on empty Zone5 moves it, and a drop on Zone1's 1002 swaps
		// the two.
		Account.GetParkingZone(1).SetID(1002);
		Start();
		Drag("Zone0", "Zone5");
		Assert.Equal(0, Zone(0));
		Assert.Equal(1001, Zone(5));
		Assert.True(Playing("snd_movecar"));

		Drag("Zone5", "Zone1");
		Assert.Equal(1002, Zone(5));
		Assert.Equal(1001, Zone(1));
		Assert.Equal(1001, Saved().GetParkingZone(1).GetID());

		// Zone0 is empty by now, so this drag changes nothing.
		Drag("Zone0", "Zone1");
		Assert.Equal(0, Zone(0));
		Assert.Equal(1001, Zone(1));
	}

	[Fact]
	public void DraggingACarToTheStartZoneSendsItRacingUntilTheTrackIsFull()
	{
		Start();
		// The first car sent to the start zone also completes the tutorial.
		Assert.False(Account.CompletTutorial());
		Drag("Zone0", "btn_StartZone");

		Assert.Equal(1001, Play.GetRaceCar(0).GetComponent<CarManager>().m_nID);
		Assert.Equal(1001, Saved().GetRaceCarID(0));
		Assert.Equal(0, Zone(0));
		Assert.True(Account.CompletTutorial());
		Assert.True(Playing("snd_startengine"));
		Assert.False(ZoneCar(0).enabled);

		// Slots 1 to 14 plus the car in slot 0 make 15 racing cars; after the reload the track is
		// full and Zone1 keeps its car.
		for (int i = 1; i < 15; i++)
			Account.SetRaceCarID(i, 1001);
		Start();
		Assert.NotNull(Play.GetRaceCar(14));
		Drag("Zone1", "btn_StartZone");
		Assert.Equal(1001, Zone(1));
	}

	[Fact]
	public void DraggingACarToTheTrashCanRemovesIt()
	{
		Start();
		Drag("Zone0", "btn_TrashCan");
		Assert.Equal(0, Zone(0));
		Assert.Equal(0, Saved().GetParkingZone(0).GetID());
		Assert.True(Playing("snd_trashcan"));
	}

	[Fact]
	public void ADroppedBoxBouncesTwiceAndOpensIntoItsZoneOnceTheTutorialIsDone()
	{
		Start();
		BoxManager pBox = GameObject.Find("Zone4").GetComponent<BoxManager>();
		// The box starts out drawn with the sprite of car 1002.
		pBox.SetDropBox(4, 1002, 1);
		Assert.Equal("box_car02", pBox.m_sprBox.spriteName);

		// After 22 frames the box is still falling; the next six frames give heights 0, 30, 0, 20,
		// 0, 0, which are two bounces that shrink.
		Run(22 * FRAME);
		Assert.True(pBox.m_sprBox.transform.localPosition.y > 0f);
		List<float> fHeights = new List<float>();
		for (int i = 0; i < 6; i++)
		{
			Run(FRAME);
			fHeights.Add(pBox.m_sprBox.transform.localPosition.y);
		}
		Assert.Equal(new float[] { 0f, 30f, 0f, 20f, 0f, 0f }, fHeights);

		// The box stays closed while the tutorial is incomplete; once it is complete, it opens
		// between 5.4 and 5.6 seconds later.
		Run(10f);
		Assert.Equal(0, Zone(4));

		Account.m_bCompletTutorial = true;
		Run(5.4f);
		Assert.Equal(0, Zone(4));
		Run(0.2f);
		Assert.Equal(1002, Zone(4));
		Assert.False(pBox.m_sprBox.enabled);
		Assert.NotNull(GameObject.Find("BoxOpenPoof(Clone)"));
		Assert.Equal(1002, Saved().GetParkingZone(4).GetID());
	}

	[Fact]
	public void TheHelicopterComesFromCarLevelFourHidesBehindPopupsAndLeaves()
	{
		Start();
		HelicopterManager pHelicopter = Find<HelicopterManager>("btnHelicopter");
		// Below car level 4 no helicopter comes in 85 seconds, and at level 4 the free camera mode
		// also holds it back.
		Run(85f);
		Assert.False(pHelicopter.IsEnable());

		Account.SetMaxCarLevel(4);
		DataManager.Instance.m_eCameraMode = Camera_MODE.e_FREE;
		Run(85f);
		Assert.False(pHelicopter.IsEnable());

		DataManager.Instance.m_eCameraMode = Camera_MODE.NORMAL;
		// In normal mode it arrives some time after 49.9 seconds.
		Run(49.9f);
		Assert.False(pHelicopter.IsEnable());
		RunUntil(pHelicopter.IsEnable);
		Assert.NotNull(GameObject.Find("Rotor"));

		// An open store popup hides the rotor and disables the button until the popup closes.
		GameObject.Find("UI Root").transform.Find("PopupStore").gameObject.SetActive(true);
		Run(FRAME);
		Assert.Null(GameObject.Find("Rotor"));
		Assert.False(pHelicopter.GetComponent<UIButton>().isEnabled);
		GameObject.Find("PopupStore").SetActive(false);
		Run(FRAME);
		Assert.NotNull(GameObject.Find("Rotor"));

		// Within 30 seconds the helicopter leaves again.
		Run(30f);
		Assert.False(pHelicopter.IsEnable());
		Assert.Null(GameObject.Find("Rotor"));
	}

	[Fact]
	public void TheTurboEffectShowsTheBallThenTheCarOverTheHiddenZones()
	{
		Start();
		TurboEffect pTurbo = Find<TurboEffect>("TurboEffect");
		// Timeline: the label and ball show first; by 1.1 seconds the car replaces the ball and
		// hides the parking zones; by 3.6 seconds all is restored.
		pTurbo.SetEffect();
		Assert.True(pTurbo.m_lbTurbo.enabled);
		Assert.True(pTurbo.m_objEffectBall.activeSelf);

		Run(1.1f);
		Assert.False(pTurbo.m_objEffectBall.activeSelf);
		Assert.True(pTurbo.m_objEffectCar.activeSelf);
		Assert.False(pTurbo.m_objParkingZone.activeSelf);

		Run(2.5f);
		Assert.False(pTurbo.m_objEffectCar.activeSelf);
		Assert.True(pTurbo.m_objParkingZone.activeSelf);
		Assert.False(pTurbo.m_lbTurbo.enabled);
	}
}
