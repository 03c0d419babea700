using UnityEngine;
using System;

/// <summary>
/// The player's whole state, saved in mg.bin by SaveData. The constructor runs inside
/// DataManager's field initializers, so it reads car_data itself and never DataManager.Instance.
/// </summary>
[Serializable]
public class Account
{
	public bool m_bSoundOption = true;
	public bool m_bMusicOption = true;
	public SystemLanguage m_eLanguageOption = Application.systemLanguage;
	public int m_nPlayCount;
	public DateTime m_tSaveTime;
	public string m_strName = string.Empty;
	public bool m_bCompletTutorial;

	private string m_strLocation;
	private int m_nLevel = 1;
	private long m_nExp;
	private long m_nGold;
	private int m_nMaxCarLevel = 1;
	private double m_fCarOffRate = 1.0;

	private AccountParkingZone[] m_ParkingZone = new AccountParkingZone[15];
	private AccountCar[] m_Car = new AccountCar[34];
	private AccountQuest[] m_Achieve = new AccountQuest[11];
	private AccountQuest[] m_DailyQuest = new AccountQuest[3];
	private AccountItem[] m_Item = new AccountItem[13];
	// Car IDs on the track slots of the play scene, 0 for a free slot.
	private int[] m_nRaceCarID = new int[15];

	/// <summary>
	/// A new account owns two cars of the first level, in zones 0 and 1; only the first car is
	/// open.
	/// </summary>
	public Account()
	{
		CarData pCarData = new CarData();

		for (int i = 0; i < m_Car.Length; i++)
		{
			int nID = pCarData.GetID(i);
			m_Car[i] = new AccountCar(nID, pCarData.GetProfit(nID), pCarData.GetPrice(nID));
		}
		for (int i = 0; i < m_ParkingZone.Length; i++)
			m_ParkingZone[i] = new AccountParkingZone();
		for (int i = 0; i < m_Achieve.Length; i++)
			m_Achieve[i] = new AccountQuest();
		for (int i = 0; i < m_DailyQuest.Length; i++)
			m_DailyQuest[i] = new AccountQuest();
		for (int i = 0; i < m_Item.Length; i++)
			m_Item[i] = new AccountItem();

		m_ParkingZone[0].SetID(m_Car[0].GetID());
		m_ParkingZone[1].SetID(m_Car[0].GetID());
		SetMaxCarLevel(1);
	}

	/// <summary>
	/// False until the first car is sent racing.
	/// </summary>
	public bool CompletTutorial()
	{
		return m_bCompletTutorial;
	}

	public AccountParkingZone GetParkingZone(int nIndex)
	{
		return m_ParkingZone[nIndex];
	}

	public AccountCar GetCar(int nIndex)
	{
		return m_Car[nIndex];
	}

	public double GetCarOffRate()
	{
		return m_fCarOffRate;
	}

	public int GetMaxCarLevel()
	{
		return m_nMaxCarLevel;
	}

	/// <summary>
	/// Raises the highest car level reached; every car up to it is open.
	/// </summary>
	public void SetMaxCarLevel(int nLevel)
	{
		m_nMaxCarLevel = Math.Max(m_nMaxCarLevel, nLevel);
		for (int i = 0; i < m_nMaxCarLevel; i++)
			m_Car[i].m_bOpen = true;
	}

	public int GetLevel()
	{
		return m_nLevel;
	}

	/// <summary>
	/// The level rises each time the exp reaches DataManager.GetMaxExp of the level, which takes
	/// that exp; 34 is the last level of the table.
	/// </summary>
	public void AddExp(long nExp)
	{
		m_nExp += nExp;
		while (m_nLevel < 34 && m_nExp >= DataManager.Instance.GetMaxExp(m_nLevel))
		{
			m_nExp -= DataManager.Instance.GetMaxExp(m_nLevel);
			m_nLevel++;
		}
	}

	public long GetGold()
	{
		return m_nGold;
	}

	public void AddGold(long nGold)
	{
		m_nGold += nGold;
	}

	public AccountQuest GetAchieve(E_ACHIEVE eAchieve)
	{
		return m_Achieve[(int)eAchieve];
	}

	public AccountQuest GetDailyQuest(int nIndex)
	{
		return m_DailyQuest[nIndex];
	}

	public AccountItem GetItem(int nIndex)
	{
		return m_Item[nIndex];
	}

	public string GetName()
	{
		return m_strName;
	}

	public void SetLocation(string strLocation)
	{
		m_strLocation = strLocation;
	}

	public string GetLocation()
	{
		return m_strLocation;
	}

	public int GetRaceCarID(int nIndex)
	{
		return m_nRaceCarID[nIndex];
	}

	public void SetRaceCarID(int nIndex, int nID)
	{
		m_nRaceCarID[nIndex] = nID;
	}
}

/// <summary>
/// A parking zone: the car parked there (0 for none) and the box dropped on it.
/// </summary>
[Serializable]
public class AccountParkingZone
{
	private int m_nID;
	private bool m_bBox;
	private int m_nBoxID;
	private int m_nBoxType;

	public int GetID() { return m_nID; }
	public void SetID(int nID) { m_nID = nID; }
	public void SetBox(bool bBox) { m_bBox = bBox; }
	public int GetBoxID() { return m_nBoxID; }
	public int GetBoxType() { return m_nBoxType; }
}

/// <summary>
/// One of the 34 cars as the store sells it to this account.
/// </summary>
[Serializable]
public class AccountCar
{
	private int m_nID;
	private long m_nProfit;
	private long m_nPrice;
	public int m_nDiscount;
	public bool m_bOpen;

	public AccountCar(int nID, long nProfit, long nPrice)
	{
		m_nID = nID;
		m_nProfit = nProfit;
		m_nPrice = nPrice;
	}

	public int GetID() { return m_nID; }
	public long GetProfit() { return m_nProfit; }
	public long GetPrice() { return m_nPrice; }
	public int GetDiscount() { return m_nDiscount; }
	public bool GetOpen() { return m_bOpen; }
}

/// <summary>
/// Progress of an achievement or a daily quest, and whether its reward was taken.
/// </summary>
[Serializable]
public class AccountQuest
{
	public int m_nCurCondition;
	public bool m_bAcquired;

	public int GetCurCondition() { return m_nCurCondition; }
	public bool GetAcquired() { return m_bAcquired; }
}

[Serializable]
public class AccountItem
{
	public bool m_bOwned;
	public bool m_bLocked;

	public bool GetOwned() { return m_bOwned; }
	public bool GetLocked() { return m_bLocked; }
}
