/*
 * Sends HTTP requests and turns their text replies into shared state. A reply of the form
 * id|payload is split in the download coroutine and flagged, and the next Update handles it by id,
 * storing the rank list into DataManager for 1001 and setting m_bRecvComplete for 1001 to 1003.
 * Callers poll m_bRecvComplete and m_bNoAnswer; a timed request without a reply after 30 seconds
 * sets m_bNoAnswer, and failed downloads are only logged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PHP : MonoBehaviour 
{
	static private PHP		s_Instance;

	static private GameObject container ;

	public bool				m_bRecvMsg;

	public bool 			m_bRecvComplete;

	public int				m_nMsgID;

	private string			m_strReqMsg;

	float					m_fSendTime;

	bool					m_bPacketSend;

	public bool 			m_bNoAnswer;

	public static PHP Instance 
	{
		get {
			// The first access creates a GameObject named "PHP" to host the component, since a
			// MonoBehaviour cannot be made with new.
			if( s_Instance == null )
			{
				container = new GameObject();
				container.name = "PHP";
				s_Instance = container.AddComponent(typeof( PHP) ) as PHP;
			}
			return s_Instance;
		}
	}
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdatePacketTime();

		UpdatePacket();
	}
	
	void UpdatePacketTime()
	{
		if(!m_bPacketSend)
		{
			return;
		}

		m_fSendTime += Time.deltaTime;

		if(m_fSendTime > 30.0f)
		{
			m_bPacketSend = false;

			m_fSendTime = 0;

			m_bNoAnswer = true;
		}
	}

	void UpdatePacket()
	{
		if(!m_bRecvMsg)
		{
			return;
		}

		m_bRecvMsg = false;

		m_bPacketSend = false;

		m_bNoAnswer = false;

		m_fSendTime = 0;

		string [] strResult = m_strReqMsg.Split('\n');

		int nCount = strResult.Length;

		switch(m_nMsgID)
		{
		case 1001:
			int nIndex = 0;

			// The last line is not read as a rank entry, so a reply ending in a newline, such as
			// "1!a!5!1200\n2!b!4!900\n", gives 3 pieces and 2 entries; at most 50 fit.
			int nRankCount = Mathf.Min(nCount - 1, DataManager.Instance.m_RankList.Length);

			DataManager.Instance.m_nRankLength = nRankCount;

			for (int i = 0; i < nRankCount; ++i)
			{
				int nSptIndex = 0;

				string[] strTemp = strResult[nIndex].Split('!');

				// A line with fewer than four '!'-separated fields ends the list there; rank and
				// level must parse as int and score as long, or Convert throws.
				if(strTemp.Length < 4)
				{
					DataManager.Instance.m_nRankLength = i;
					break;
				}
                
				DataManager.Instance.m_RankList[i].nRank = System.Convert.ToInt32(strTemp[nSptIndex]);
				
				++nSptIndex;

				DataManager.Instance.m_RankList[i].strName = strTemp[nSptIndex];

				++nSptIndex;

				DataManager.Instance.m_RankList[i].nLevel = System.Convert.ToInt32(strTemp[nSptIndex]);
				
				++nSptIndex;

				DataManager.Instance.m_RankList[i].nScore = System.Convert.ToInt64(strTemp[nSptIndex]);

				++nSptIndex;
			
				++nIndex;

				if(nIndex >= nCount)
					break;
			}

			m_bRecvComplete = true;

			break;
		case 1002:

			m_bRecvComplete = true;

			break;
		case 1003:

			m_bRecvComplete = true;

			break;
		}
	}

	public void ParketParsing(string strMsg)
	{
		string [] strResult = strMsg.Split('|');

		int nResult = strResult.Length;

		string strMsgID = strResult[0];

		// Without a '|' the whole reply is the id and the payload is empty; text after a second
		// '|' is dropped.
		if(nResult < 2)
		{
            m_nMsgID = System.Convert.ToInt32(strMsgID);
			
			m_strReqMsg = string.Empty ;
		}
		else
		{
			m_nMsgID = System.Convert.ToInt32(strMsgID);
			
			m_strReqMsg = strResult[1];
		}

		m_bRecvMsg = true;
    }

	public void SendPacket(string strURL, bool bLog = false)
	{
		m_fSendTime = 0;

		m_bNoAnswer = false;

		m_bPacketSend = false;

		// Requests sent with bLog set are not timed, so they never set m_bNoAnswer.
		if(!bLog)
		{
			m_bPacketSend = true; 
		}
		GET(strURL);
	}

	public WWW GET(string url) 
	{
		WWW www = new WWW(url);
		StartCoroutine (WaitForRequest(www));
		return www;
	}
	
	public WWW POST(string url, Dictionary<string,string> post) 
	{
		WWWForm form = new WWWForm();
		foreach(KeyValuePair<string,string> post_arg in post) 
		{
			form.AddField(post_arg.Key, post_arg.Value);
		}
		WWW www = new WWW(url, form);
		
		StartCoroutine(WaitForRequest(www));
		return www;
	}

	public string GetReqMsg()
	{
		return m_strReqMsg;
	}
	
	IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		
		// check for errors
		if (www.error == null)
		{
			ParketParsing(www.text);
			Debug.Log("WWW Ok!: " + www.text);
			
		} 
		else 
		{
			Debug.Log("WWW Error: "+ www.error);
		}    
	}
}
