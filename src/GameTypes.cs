using UnityEngine;

/// <summary>
/// The view of the race. NORMAL and e_GAME are the same game view; the title's change-camera
/// button steps e_GAME, e_BACK, e_FREE and wraps at 3.
/// </summary>
public enum Camera_MODE
{
	NORMAL = 0,
	e_GAME = 0,
	e_BACK = 1,
	e_FREE = 2,
}

/// <summary>
/// The 11 achievements, in the order of the first 11 rows of quest_data.
/// </summary>
public enum E_ACHIEVE
{
	e_MERGE_CAR,
	e_START_CAR,
	e_GOAL,
	e_BUY_CAR,
	e_OPEN_BOX,
	e_HELICOPTER,
	e_DELETE_CAR,
	e_LEVEL,
	e_CAR_LEVEL,
	e_TURBO,
	e_BUY_ITEM,
}

/// <summary>
/// One row of the ranking that the game server sends in a 1001 packet.
/// </summary>
public struct RankListInfo
{
	public int nRank;
	public string strName;
	public int nLevel;
	public long nScore;
}
