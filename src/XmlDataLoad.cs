/*
 * Loads XML text resources into id lookups and computes grid offsets for parked cars.
 * XmlDataLoad.LoadXml turns a Resources text asset into an XmlTextReader. TextData parses the
 * "text_data" asset once, from its constructor, into a list of TextLayers records and answers
 * per-id string queries from that list. ParkingPosition stands apart: it maps a car count and a
 * slot number to X and Y offsets.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.IO;


public class XmlDataLoad{
	public XmlDataLoad ()
	{
	}

	/// <summary>
	/// Loads the named asset from Resources and wraps its text in a reader placed before the first
	/// node. A missing asset makes the cast yield null, so the .text access throws.
	/// </summary>
	public XmlTextReader LoadXml (string strXml)
	{

		TextAsset textAssetXmlData = (TextAsset)Resources.Load (strXml, typeof(TextAsset));		// Load

		XmlTextReader textReader = new XmlTextReader (new StringReader (textAssetXmlData.text));	// ݒ
		// With no resolver, external DTDs and entities are not fetched.
		textReader.XmlResolver = null;

		return textReader;
	}
}


public class TextData : XmlDataLoad
{
	private System.Collections.ArrayList m_lst = new System.Collections.ArrayList ();


	public TextData ()
	{
		//ŏ̃ACe[^擾
		Start();
	}


	/// <summary>
	/// Each &lt;text&gt; element is read for an id attribute and then &lt;comment&gt; and
	/// &lt;comment_kr&gt; children, in that order. A missing id converts to 0. A comment_kr ahead
	/// of comment leaves the reader on a start tag, so ReadEndElement throws XmlException.
	/// </summary>
	private void Start ()
	{
		XmlTextReader textReader = LoadXml ("text_data");

		while (textReader.Read ()) {
			//<text>...</text>ُ킩`FbN
			if (textReader.IsStartElement ("text")) {
				TextLayers data;

				data = new TextLayers ();
				data.nID = System.Convert.ToInt32 (textReader.GetAttribute ("id"));
				if (textReader.Read ()) {
					//<comment>...</comment>ُ킩`FbN
					if (textReader.IsStartElement ("comment")) {
						data.strComment = textReader.ReadString ();
					}
					textReader.ReadEndElement ();
				}
				if (textReader.Read ()) {
					if (textReader.IsStartElement ("comment_kr")) {
						data.strComment_kr = textReader.ReadString ();
					}
					textReader.ReadEndElement ();
				}

				m_lst.Add (data);
			}
		}
	}

	/// <summary>
	/// Linear scan: the first record with the id wins, and an unknown id returns null.
	/// </summary>
	public string GetComment (int nID)
	{
		for (int i = 0; i < m_lst.Count; i++) {
			TextLayers tl = (TextLayers)m_lst [i];
			if (tl.nID == nID) {
				return tl.strComment;
			}
		}
		return null;
	}
	public string GetComment_kr (int nID)
	{
		for (int i = 0; i < m_lst.Count; i++) {
			TextLayers tl = (TextLayers)m_lst [i];
			if (tl.nID == nID) {
				return tl.strComment_kr;
			}
		}
		return null;
	}
}
///
///pɎԂ̍W߂̊֐
///
public class ParkingPosition{
	public ParkingPosition ()
	{
	}
	
	/// <summary>
	/// Reset at the start of every GetPositionX call, so its value never carries over between
	/// calls.
	/// </summary>
	private int m_nPosX = -90;
	/// <summary>
	/// Not reset for counts above 15, which match no branch in GetPositionY and return the previous
	/// call's value, or 100 on a new instance.
	/// </summary>
	private int m_nPosY = 100;

	
	/// <summary>
	/// Up to 10 cars sit in two columns, with odd slots at -90 and even slots at 90; the last slot
	/// of a 3, 5, 7 or 9 count is centred at 0. From 11 to 15 cars, the leading slots fill rows of
	/// three at -150, 0 and 150, and the rest fall back to two columns. With 12 cars, slots 1 to 6
	/// form the three-wide rows, slots 7, 9 and 11 get -90, and slots 8, 10 and 12 get 90.
	/// </summary>
	public int GetPositionX(int nCount, int nNumber)
	{
		m_nPosX = -90;
		if (nCount <= 10) {
			if (nNumber == 2 || nNumber == 4 || nNumber == 6 || nNumber == 8 || nNumber == 10) {
				m_nPosX = 90;
			}
			if ((nCount == 3 && nNumber == 3) || (nCount == 5 && nNumber == 5) || (nCount == 7 && nNumber == 7) || (nCount == 9 && nNumber == 9)) {
				m_nPosX = 0;
			}
		} else {
			if (nCount == 11) {	// 3 tx 
				if (nNumber == 1) {
					m_nPosX = -150;
				} else if (nNumber == 2) {
					m_nPosX = 0;
				} else if (nNumber == 3) {
					m_nPosX = 150;
				} else if (nNumber == 5 || nNumber == 7 || nNumber == 9 || nNumber == 11) {
					m_nPosX = 90;
				}
			}
			if(nCount == 12) {	// 3 tx 
				if (nNumber == 1 || nNumber == 4) {
					m_nPosX = -150;
				} else if (nNumber == 2 || nNumber == 5) {
					m_nPosX = 0;
				} else if (nNumber == 3 || nNumber == 6) {
					m_nPosX = 150;
				} else if (nNumber == 8 || nNumber == 10 || nNumber == 12) {
					m_nPosX = 90;
				}
			}
			if (nCount == 13) {	// 3 tx 
				if (nNumber == 1 || nNumber == 4 || nNumber == 7) {
					m_nPosX = -150;
				} else if (nNumber == 2 || nNumber == 5 || nNumber == 8) {
					m_nPosX = 0;
				} else if (nNumber == 3 || nNumber == 6 || nNumber == 9) {
					m_nPosX = 150;
				} else if (nNumber == 11 || nNumber == 13) {
					m_nPosX = 90;
				}
			}
			if (nCount == 14) {	// 3 tx 
				if (nNumber == 1 || nNumber == 4 || nNumber == 7 || nNumber == 10) {
					m_nPosX = -150;
				} else if (nNumber == 2 || nNumber == 5 || nNumber == 8 || nNumber == 11) {
					m_nPosX = 0;
				} else if (nNumber == 3 || nNumber == 6 || nNumber == 9 || nNumber == 12) {
					m_nPosX = 150;
				} else if (nNumber == 14) {
					m_nPosX = 90;
				}
			}
			if (nCount == 15) {	// 3 tx 
				if (nNumber == 1 || nNumber == 4 || nNumber == 7 || nNumber == 10 || nNumber == 13) {
					m_nPosX = -150;
				} else if (nNumber == 2 || nNumber == 5 || nNumber == 8 || nNumber == 11 || nNumber == 14) {
					m_nPosX = 0;
				} else if (nNumber == 3 || nNumber == 6 || nNumber == 9 || nNumber == 12 || nNumber == 15) {
					m_nPosX = 150;
				}
			}
		}
		
		return m_nPosX;
	}
	
	
	/// <summary>
	/// Rows are 130 apart, and pairs of slots share a row. The top row starts at 100 for up to 4
	/// cars and rises to 290 from 9 cars on. From 11 cars, the leading rows hold three slots. With
	/// 5 cars, slot 5 lands at 160 - 260 = -100, and its X of 0 centres it on the bottom row.
	/// </summary>
	public int GetPositionY(int nCount, int nNumber)
	{
		if (nCount <= 4) {	// 2gĂꍇ
			m_nPosY = 100;
			if (nNumber == 3 || nNumber == 4) {
				m_nPosY = -30;
			}
		} else if (nCount <= 6) {	// 3gĂꍇ
			m_nPosY = 160;
			if (nNumber == 3 || nNumber == 4) {
				m_nPosY = 30;
			}
			if (nNumber == 5 || nNumber == 6) {
				m_nPosY = -100;
			}
		} else if (nCount <= 8) {	// 4gĂꍇ
			m_nPosY = 220;
			if (nNumber == 3 || nNumber == 4) {
				m_nPosY = 90;
			}
			if (nNumber == 5 || nNumber == 6) {
				m_nPosY = -40;
			}
			if (nNumber == 7 || nNumber == 8) {
				m_nPosY = -170;
			}
		} else if (nCount <= 10) {	// 5gĂꍇ
			m_nPosY = 290;
			if (nNumber == 3 || nNumber == 4) {
				m_nPosY = 160;
			}
			if (nNumber == 5 || nNumber == 6) {
				m_nPosY = 30;
			}
			if (nNumber == 7 || nNumber == 8) {
				m_nPosY = -100;
			}
			if (nNumber == 9 || nNumber == 10) {
				m_nPosY = -230;
			}
		} else if (nCount <= 11) {	// 5g3tx 
			m_nPosY = 290;
			if (nNumber == 4 || nNumber == 5) {
				m_nPosY = 160;
			}
			if (nNumber == 6 || nNumber == 7) {
				m_nPosY = 30;
			}
			if (nNumber == 8 || nNumber == 9) {
				m_nPosY = -100;
			}
			if (nNumber == 10 || nNumber == 11) {
				m_nPosY = -230;
			}
		} else if (nCount <= 12) {	// 5g3tx 
			m_nPosY = 290;
			if (nNumber == 4 || nNumber == 5 || nNumber == 6) {
				m_nPosY = 160;
			}
			if (nNumber == 7 || nNumber == 8) {
				m_nPosY = 30;
			}
			if (nNumber == 9 || nNumber == 10) {
				m_nPosY = -100;
			}
			if (nNumber == 11 || nNumber == 12) {
				m_nPosY = -230;
			}
		} else if (nCount <= 13) {	// 5g3tx 
			m_nPosY = 290;
			if (nNumber == 4 || nNumber == 5 || nNumber == 6) {
				m_nPosY = 160;
			}
			if (nNumber == 7 || nNumber == 8 || nNumber == 9) {
				m_nPosY = 30;
			}
			if (nNumber == 10 || nNumber == 11) {
				m_nPosY = -100;
			}
			if (nNumber == 12 || nNumber == 13) {
				m_nPosY = -230;
			}
		} else if (nCount <= 15) {	// 5gĂꍇ
			m_nPosY = 290;
			if (nNumber == 4 || nNumber == 5 || nNumber == 6) {
				m_nPosY = 160;
			}
			if (nNumber == 7 || nNumber == 8 || nNumber == 9) {
				m_nPosY = 30;
			}
			if (nNumber == 10 || nNumber == 11 || nNumber == 12) {
				m_nPosY = -100;
			}
			if (nNumber == 13 || nNumber == 14 || nNumber == 15) {
				m_nPosY = -230;
			}
		}
		
		return m_nPosY;
	}
}
