/*
 * Checks the store, quest and ranking popups of PlayScene by reading what they build: row counts,
 * label texts, sprite names and enabled states, sliders and buttons. Open brings up a popup under
 * UI Root, and tests set account fields before calling it so the lists are filled from them. Some
 * tests change the account again and then call the list's refresh method directly. Texts and
 * Sprite index a row's labels and sprites in hierarchy order, so the indices used below follow
 * each row prefab's layout.
 */
using UnityEngine;
using Xunit;

public class ListTests : GameTest
{
	static void Open(string strPopup)
	{
		// The scene is loaded and given a frame before the popup is switched on, and a second
		// frame lets the popup's scripts fill their grids.
		Player.LoadScene("PlayScene");
		Run(FRAME);
		GameObject.Find("UI Root").transform.Find(strPopup).gameObject.SetActive(true);
		Run(FRAME);
	}

	static UIButton Button(Transform pRow)
	{
		// Returns null when the row has no button, which the quest test relies on for rows already
		// claimed.
		return pRow.GetComponentInChildren<UIButton>();
	}

	[Fact]
	public void TheCarStoreListsEveryCarWithItsPriceOrLock()
	{
		Open("PopupStore");
		// The grid holds one row per car.
		Assert.Equal(34, GameObject.Find("CarGrid").transform.childCount);

		Transform pOpen = Row("CarGrid", 0);
		Assert.Equal(new[] { "Speed", "Cornering", "Car 01", "100", "0%\noff" }, Texts(pOpen));
		Assert.Equal("car_01", Sprite(pOpen, 5).spriteName);
		Assert.Equal("coin_gold", Sprite(pOpen, 6).spriteName);
		// Sprite 7 is off at 0% discount, and it turns on in the next test once a discount is set.
		Assert.False(Sprite(pOpen, 7).enabled);
		Assert.Equal(0.04f, pOpen.GetComponentsInChildren<UISlider>()[0].value, 3);
		Assert.True(Button(pOpen).isEnabled);
		Assert.Equal(GameObject.Find("UI Root"), Button(pOpen).GetComponent<UIButtonMessage>().target);

		Transform pLocked = Row("CarGrid", 1);
		Assert.Equal("RaceCar2", Texts(pLocked)[2]);
		Assert.Equal("Locked", Texts(pLocked)[3]);
		Assert.Equal("coin_lock", Sprite(pLocked, 6).spriteName);
		// A locked car's picture is expected to be darkened, with its red channel at 0.
		Assert.Equal(0f, Sprite(pLocked, 5).color.r);
		Assert.False(Button(pLocked).isEnabled);
	}

	[Fact]
	public void TheCarStorePricesTheCarsBelowTheHighestLevelInGemsLocksTheTopAndBlinksTheFreeCar()
	{
		Account.SetMaxCarLevel(25);
		// A 25% discount on car 0 is expected to turn its 100 gold price into 75.
		Account.GetCar(0).m_nDiscount = 25;
		DataManager.Instance.m_bFreeCarRecover = true;
		Open("PopupStore");

		Assert.True(Texts(Row("CarGrid", 0))[4] == "25%\noff" && Sprite(Row("CarGrid", 0), 7).enabled);
		Assert.Equal(new[] { "coin_gold", "75" }, Price(0));
		Assert.Equal("coin_gold", Sprite(Row("CarGrid", 15), 6).spriteName);
		// With the top level at 25, rows 0 to 15 cost gold, rows 16 to 22 cost gems, and rows from
		// 23 on are locked.
		Assert.Equal(new[] { "coin_gem", "3" }, Price(16));
		// Row 17 shows the free video price only while m_bFreeCarRecover is set.
		Assert.Equal(new[] { "coin_free_video", "FREE" }, Price(17));
		Assert.Equal(new[] { "coin_gem", "200" }, Price(22));
		Assert.Equal(new[] { "coin_lock", "Locked" }, Price(23));
		Assert.False(Button(Row("CarGrid", 24)).isEnabled);
		UISprite sprNotice = Sprite(Row("CarGrid", 17), 9);
		Assert.True(sprNotice.enabled);
		Run(0.25f);
		// A quarter second in, the notice is expected mid-blink, with its alpha between fully
		// shown and hidden.
		Assert.InRange(sprNotice.alpha, 0.3f, 0.7f);

		DataManager.Instance.m_bFreeCarRecover = false;
		Account.SetMaxCarLevel(34);
		Find<StoreCarAddList>("CarGrid").SetItemList();
		Assert.Equal(new[] { "coin_gem", "5" }, Price(26));
		Assert.Equal("75", Texts(Row("CarGrid", 0))[3]);
		// Raising the top level from 25 to 34 moves the last gold row from 15 to 24, nine rows for
		// nine levels.
		Assert.Equal(new[] { "coin_gold", "Car 25" }, new[] { Sprite(Row("CarGrid", 24), 6).spriteName, Texts(Row("CarGrid", 24))[2] });
		Assert.True(Button(Row("CarGrid", 24)).isEnabled);
		Assert.False(Button(Row("CarGrid", 33)).isEnabled);
	}

	static string[] Price(int nRow)
	{
		return new[] { Sprite(Row("CarGrid", nRow), 6).spriteName, Texts(Row("CarGrid", nRow))[3] };
	}

	[Fact]
	public void TheItemStoreDisablesOwnedAndLockedItems()
	{
		Account.GetItem(0).m_bOwned = true;
		Account.GetItem(1).m_bLocked = true;
		Open("PopupStore");
		Assert.Equal(13, GameObject.Find("ItemGrid").transform.childCount);

		Transform pOwned = Row("ItemGrid", 0);
		Assert.Equal(new[] { "Item 01", "Item 1 for the race", "OWNED" }, Texts(pOwned));
		Assert.False(Sprite(pOwned, 2).enabled);
		Assert.False(Button(pOwned).isEnabled);
		// A locked item still shows its price of 20, but its button is off.
		Assert.Equal(new[] { "20", "False" }, new[] { Texts(Row("ItemGrid", 1))[2], Button(Row("ItemGrid", 1)).isEnabled.ToString() });
		Assert.Equal("item_03", Sprite(Row("ItemGrid", 2), 1).spriteName);
		Assert.True(Button(Row("ItemGrid", 2)).isEnabled);
	}

	[Fact]
	public void TheQuestListShowsProgressClaimableButtonsAndBlinkingNotices()
	{
		Account.GetAchieve(E_ACHIEVE.e_MERGE_CAR).m_nCurCondition = 10;
		Account.GetAchieve(E_ACHIEVE.e_START_CAR).m_nCurCondition = 10;
		Account.GetAchieve(E_ACHIEVE.e_START_CAR).m_bAcquired = true;
		Account.GetAchieve(E_ACHIEVE.e_GOAL).m_nCurCondition = 30;
		Account.GetDailyQuest(0).m_nCurCondition = 20;
		Open("PopupQuest");
		Assert.Equal(11, GameObject.Find("QuestGrid").transform.childCount);

		Transform pDone = Row("QuestGrid", 0);
		// Ten of ten merges makes row 0 claimable, and its notice blinks.
		Assert.Equal(new[] { "Merge cars", "1001", "(10/10)", "+5" }, Texts(pDone));
		Assert.True(Button(pDone).isEnabled);
		UISprite sprNotify = Sprite(pDone, 5);
		Assert.True(sprNotify.enabled);
		Run(0.25f);
		Assert.InRange(sprNotify.alpha, 0.3f, 0.7f);

		// e_START_CAR was set as acquired, so its row is expected to have no button and a hidden
		// notice.
		Assert.Null(Button(Row("QuestGrid", 1)));
		Assert.False(Row("QuestGrid", 1).Find("Notify").GetComponent<UISprite>().enabled);
		// 30 goals show as 0.3 on the slider, and the unfinished quest's button stays off.
		Assert.Equal(0.3f, Row("QuestGrid", 2).GetComponentInChildren<UISlider>().value, 3);
		Assert.False(Button(Row("QuestGrid", 2)).isEnabled);

		Transform pDaily = GameObject.Find("DailyQuest0").transform;
		Assert.Equal(new[] { "Merge 20 cars today", "2001", "(20/20)", "+3" }, Texts(pDaily));
		Assert.True(Button(pDaily).isEnabled);

		Account.m_eLanguageOption = SystemLanguage.Korean;
		Account.GetDailyQuest(0).m_bAcquired = true;
		Find<QuestAddList>("QuestGrid").SetDailyQuestList();
		// SetDailyQuestList reads the language option again, so the row switches to the Korean
		// text and, now acquired, loses its button.
		Assert.Equal("오늘 자동차 20번 합치기", Texts(pDaily)[0]);
		Assert.Null(Button(pDaily));
	}

	[Fact]
	public void TheRankingListsThePlayerAndTheRowsOfA1001Packet()
	{
		PHP.Instance.ParketParsing("1001|3!Me!5!1234\n1!Ann!7!5000000\n2!Bo!6!900\n");
		Player.Step(FRAME);
		// One frame after parsing, all three rows are counted.
		Assert.Equal(3, DataManager.Instance.m_nRankLength);

		Open("PopupRank");
		RankUserAddList pRank = Find<RankUserAddList>("RankList");
		Assert.Equal("Rank", pRank.m_lbRank.text);
		pRank.SetRankUserList();
		Assert.NotNull(GameObject.Find("btnRegist"));
		// Until the account's name matches a row, the register button shows and there is no player
		// row.
		Assert.Null(GameObject.Find("PlayerRank"));

		Account.m_strName = "Me";
		pRank.SetRankUserList();
		Assert.Null(GameObject.Find("btnRegist"));
		Assert.Equal(new[] { "3", "Lv.5", "Me", "1,234" }, Texts(GameObject.Find("PlayerRank").transform));
		// The player's row moves to PlayerRank, which leaves two rows in the list in packet order.
		Assert.Equal(2, pRank.GetListCount());
		// 5,000,000 prints as 5,000K, matching the number format test.
		Assert.Equal(new[] { "1", "Lv.7", "Ann", "5,000K" }, Texts(Row("RankList", 0)));
		Assert.Equal(new[] { "2", "Lv.6", "Bo", "900" }, Texts(Row("RankList", 1)));
	}
}
