/*
 * Exercises the game's data layer against the example's resources: an account saved and reloaded
 * through SaveData, the sound manager gated by the account's sound and music options, table
 * lookups by index and ID, parking-slot coordinates, the experience table and large-number
 * formatting. Each test leans on GameTest for a fresh account and its own save folder, so state
 * set in one test does not reach another.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
	[Fact]
	public void AnAccountSavedToMgBinLoadsBackWhole()
	{
		SaveData pSave = DataManager.Instance.GetSaveData();
		// The save folder is new for each test, so no mg.bin exists until SaveGameData writes one.
		Assert.False(pSave.IsHaveFile("mg.bin"));
		Account.GetParkingZone(3).SetID(1005);
		Account.SetRaceCarID(2, 1002);
		Account.SetMaxCarLevel(5);
		Account.AddGold(1234);
		Account.m_bMusicOption = false;
		Account.m_eLanguageOption = SystemLanguage.Korean;
		Account.GetItem(4).m_bOwned = true;
		// SetAccount comes before SaveGameData so that the file holds the changes made above.
		pSave.SetAccount(Account);
		pSave.SaveGameData(pSave, "mg.bin");

		Account pLoaded = pSave.LoadGameData<SaveData>("mg.bin").GetAccount();
		Assert.Equal(1005, pLoaded.GetParkingZone(3).GetID());
		// Zone 0 was never set, so 1001 is the value the test expects a new account to start with.
		Assert.Equal(1001, pLoaded.GetParkingZone(0).GetID());
		Assert.Equal(1002, pLoaded.GetRaceCarID(2));
		// SetMaxCarLevel(5) is expected to open cars 0 to 4 and leave car 5 closed.
		Assert.True(pLoaded.GetCar(4).GetOpen() && !pLoaded.GetCar(5).GetOpen());
		Assert.Equal(1234, pLoaded.GetGold());
		Assert.False(pLoaded.m_bMusicOption);
		Assert.Equal(SystemLanguage.Korean, pLoaded.m_eLanguageOption);
		Assert.True(pLoaded.GetItem(4).GetOwned());
		// The in-memory account and the loaded one must carry the same save time, so the time
		// written is the time read back.
		Assert.Equal(Account.m_tSaveTime, pLoaded.m_tSaveTime);
	}

	[Fact]
	public void SoundsPlayAndTheOptionsSilenceThemWhereTheCodeChecks()
	{
		AudioClip acGoal = SoundManager.Instance.LoadAudioClip("Sound/snd_goal");
		Assert.Equal("snd_goal", acGoal.name);
		Account.m_bSoundOption = false;
		Account.m_bMusicOption = false;
		SoundManager.Instance.PlayAudioClip(acGoal);
		SoundManager.Instance.PlayAudioClipBGM(acGoal);
		// With both options off, neither call is expected to start a source.
		Assert.False(Playing("snd_goal"));

		Account.m_bMusicOption = true;
		SoundManager.Instance.PlayAudioClipBGM(acGoal);
		Assert.True(Playing("snd_goal"));
		SoundManager.Instance.StopSound(acGoal);
		Assert.False(Playing("snd_goal"));
		Account.m_bSoundOption = true;
		SoundManager.Instance.PlayAudioClip(acGoal);
		// Exactly one source may hold the goal clip, so the effect call reuses a source rather
		// than adding a second.
		Assert.Single(SoundManager.Instance.GetComponents<AudioSource>(), pSource => pSource.clip.name == "snd_goal");

		for (int i = 0; i < 4; i++)
			SoundManager.Instance.PlayStartEngineSound();
		// Four calls leave three sources, the cap the test expects for the engine start sound.
		Assert.Equal(3, SoundManager.Instance.GetComponents<AudioSource>().Count(pSource => pSource.clip.name == "snd_startengine"));
	}

	[Fact]
	public void TablesAnswerByIDAndUnknownIDsReadEmpty()
	{
		TextData pText = DataManager.Instance.GetTextData();
		Assert.Equal("Register", pText.GetComment(1045));
		Assert.Equal("순위", pText.GetComment_kr(1040));
		Assert.Null(pText.GetComment(9999));

		CarData pCar = DataManager.Instance.GetCarData();
		Assert.Equal(1034, pCar.GetID(33));
		// Index 33 maps to ID 1034 at level 34, so a car's level runs one above its index.
		Assert.Equal(34, pCar.GetLevel(1034));
		Assert.Equal(1.05f, pCar.GetSpeed(1002));
		// ID 1 is in no table, so lookups read 0 or null rather than throwing.
		Assert.Equal(0, pCar.GetLevel(1));
		Assert.Null(pCar.GetPicture(1));

		Assert.Equal(3013, DataManager.Instance.GetItemData().GetID(12));
		Assert.Equal(130, DataManager.Instance.GetItemData().GetPrice(3013));
		QuestData pQuest = DataManager.Instance.GetQuestData();
		Assert.Equal(2001, pQuest.GetID(11));
		Assert.Equal("Buy items", pQuest.GetComment(pQuest.GetID((int)E_ACHIEVE.e_BUY_ITEM)));
		Assert.Equal(0, pQuest.GetCondition(3001));
	}

	[Fact]
	public void ParkingPositionsFollowTheRowsOfEachCount()
	{
		ParkingPosition pPosition = new ParkingPosition();
		Assert.Equal(new[] { 90, 0, -90, -150 }, new[] { pPosition.GetPositionX(4, 2), pPosition.GetPositionX(5, 5), pPosition.GetPositionX(11, 4), pPosition.GetPositionX(15, 13) });
		Assert.Equal(new[] { -30, 220, -170, 160, -230 }, new[] { pPosition.GetPositionY(4, 3), pPosition.GetPositionY(8, 1), pPosition.GetPositionY(8, 8), pPosition.GetPositionY(12, 6), pPosition.GetPositionY(15, 15) });
	}

	[Fact]
	public void ExpRaisesTheLevelAtEachStepOfTheTable()
	{
		Assert.Equal(8, DataManager.Instance.GetMaxExp(1));
		Assert.True(DataManager.Instance.GetMaxExp(19) < DataManager.Instance.GetMaxExp(20) && DataManager.Instance.GetMaxExp(21) < DataManager.Instance.GetMaxExp(22));
		Account.AddExp(7);
		Assert.Equal(1, Account.GetLevel());
		// The 7 left level 1 one short of its 8; the extra 1 finishes it, then 16 and 32 finish
		// levels 2 and 3, landing on 4.
		Account.AddExp(1 + 16 + 32);
		Assert.Equal(4, Account.GetLevel());
		// A huge amount is expected to stop at level 34 rather than run past the table.
		Account.AddExp(1L << 40);
		Assert.Equal(34, Account.GetLevel());
	}

	[Fact]
	public void LargeNumbersDropThreeDigitsAStepPastEachThreshold()
	{
		DataManager pData = DataManager.Instance;
		// 1,000,000 still prints in full; 2,500,000 loses three digits to become 2,500 with K, and
		// each later threshold drops three more digits with M, B, then AA.
		Assert.Equal(new[] { "0", "999", "1,000,000", "2,500K", "1,000M", "5,000B", "3,000AA" }, new[] {
			pData.GetThousandCommaText(0), pData.GetThousandCommaText(999), pData.GetThousandCommaText(1000000),
			pData.GetThousandCommaText(2500000), pData.GetThousandCommaText(1000000001), pData.GetThousandCommaText(5000000000001),
			pData.GetThousandCommaText(3000000000000001) });
	}
}
