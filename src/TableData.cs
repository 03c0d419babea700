using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;


/// <summary>
/// One entry of text_data, and the base of every table row: an ID and its comment in English
/// and Korean.
/// </summary>
public class TextLayers
{
	public int nID;
	public string strComment;
	public string strComment_kr;

	/// <summary>
	/// Table rows keep their values as attributes of one element, read here.
	/// </summary>
	public virtual void Read (XmlTextReader textReader)
	{
		strComment = textReader.GetAttribute ("comment");
		strComment_kr = textReader.GetAttribute ("comment_kr");
	}

	protected static float ReadFloat (XmlTextReader textReader, string strName)
	{
		return float.Parse (textReader.GetAttribute (strName), CultureInfo.InvariantCulture);
	}
}


/// <summary>
/// Loads the rows of one table under Resources, one element a line, and looks them up by ID. An
/// unknown ID reads as an empty row: 0 and null.
/// </summary>
public class TableData<T> : XmlDataLoad where T : TextLayers, new()
{
	private List<T> m_lst = new List<T> ();
	private static T s_Empty = new T ();

	protected void Load (string strXml, string strElement)
	{
		XmlTextReader textReader = LoadXml (strXml);

		while (textReader.Read ()) {
			if (textReader.IsStartElement (strElement)) {
				T data = new T ();
				data.nID = System.Convert.ToInt32 (textReader.GetAttribute ("id"));
				data.Read (textReader);
				m_lst.Add (data);
			}
		}
	}

	protected T Find (int nID)
	{
		for (int i = 0; i < m_lst.Count; i++) {
			if (m_lst [i].nID == nID) {
				return m_lst [i];
			}
		}
		return s_Empty;
	}

	/// <summary>
	/// The ID at a position of the table, in file order.
	/// </summary>
	public int GetID (int nPosition)
	{
		return m_lst [nPosition].nID;
	}

	public string GetComment (int nID)
	{
		return Find (nID).strComment;
	}

	public string GetComment_kr (int nID)
	{
		return Find (nID).strComment_kr;
	}
}


public class CarLayers : TextLayers
{
	public int nLevel;
	public string strName;
	public string strPicture;
	public float fSpeed;
	public float fCorner;
	public long nPrice;
	public long nProfit;
	public long nExp;

	public override void Read (XmlTextReader textReader)
	{
		base.Read (textReader);
		nLevel = System.Convert.ToInt32 (textReader.GetAttribute ("level"));
		strName = textReader.GetAttribute ("name");
		strPicture = textReader.GetAttribute ("picture");
		fSpeed = ReadFloat (textReader, "speed");
		fCorner = ReadFloat (textReader, "corner");
		nPrice = System.Convert.ToInt64 (textReader.GetAttribute ("price"));
		nProfit = System.Convert.ToInt64 (textReader.GetAttribute ("profit"));
		nExp = System.Convert.ToInt64 (textReader.GetAttribute ("exp"));
	}
}

/// <summary>
/// The 34 cars of "car_data", in level order: a merge gives the car at the next position.
/// </summary>
public class CarData : TableData<CarLayers>
{
	public CarData ()
	{
		Load ("car_data", "car");
	}

	public int GetLevel (int nID) { return Find (nID).nLevel; }
	public string GetName (int nID) { return Find (nID).strName; }
	public string GetPicture (int nID) { return Find (nID).strPicture; }
	public float GetSpeed (int nID) { return Find (nID).fSpeed; }
	public float GetCorner (int nID) { return Find (nID).fCorner; }
	public long GetPrice (int nID) { return Find (nID).nPrice; }
	public long GetProfit (int nID) { return Find (nID).nProfit; }
	public long GetExp (int nID) { return Find (nID).nExp; }
}


public class ItemLayers : TextLayers
{
	public string strName;
	public string strPicture;
	public int nPrice;

	public override void Read (XmlTextReader textReader)
	{
		base.Read (textReader);
		strName = textReader.GetAttribute ("name");
		strPicture = textReader.GetAttribute ("picture");
		nPrice = System.Convert.ToInt32 (textReader.GetAttribute ("price"));
	}
}

/// <summary>
/// The 13 items of "item_data".
/// </summary>
public class ItemData : TableData<ItemLayers>
{
	public ItemData ()
	{
		Load ("item_data", "item");
	}

	public string GetName (int nID) { return Find (nID).strName; }
	public string GetPicture (int nID) { return Find (nID).strPicture; }
	public int GetPrice (int nID) { return Find (nID).nPrice; }
}


public class QuestLayers : TextLayers
{
	public int nCondition;
	public int nReward;

	public override void Read (XmlTextReader textReader)
	{
		base.Read (textReader);
		nCondition = System.Convert.ToInt32 (textReader.GetAttribute ("condition"));
		nReward = System.Convert.ToInt32 (textReader.GetAttribute ("reward"));
	}
}

/// <summary>
/// "quest_data": the 11 achievements in E_ACHIEVE order, then the daily quests 2001 to 2003.
/// </summary>
public class QuestData : TableData<QuestLayers>
{
	public QuestData ()
	{
		Load ("quest_data", "quest");
	}

	public int GetCondition (int nID) { return Find (nID).nCondition; }
	public int GetReward (int nID) { return Find (nID).nReward; }
}
