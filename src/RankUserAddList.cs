/*
 * Fills a ranking panel from DataManager's rank list. Start sets the six header labels to text
 * entries 1040 to 1045, using the Korean lookup when the account language is Korean.
 * SetRankUserList then shows either the register button or the rankings. The first rank entry
 * fills the fixed m_objPlayerRank row, and each later entry becomes a RankOnPlayer prefab instance
 * parented to this object and stacked downward. RemoveAllList clears those rows before a refill.
 */
using UnityEngine;

public class RankUserAddList : MonoBehaviour {

	public GameObject m_objPlayerRank;

	public UILabel m_lbRank;
	public UILabel m_lbLevel;
	public UILabel m_lbName;
	public UILabel m_lbScore;
	public UILabel m_lbMyRecord;
	public UILabel m_lbRegist;

	public UIButton m_btnRegist;

	private int m_nItemCount = 0;

	// Use this for initialization
	void Start () {
		
		if (DataManager.Instance.GetAccount().m_eLanguageOption == SystemLanguage.Korean) {
			
			m_lbRank.text = DataManager.Instance.GetTextData().GetComment_kr (1040);
			m_lbLevel.text = DataManager.Instance.GetTextData().GetComment_kr (1041);
			m_lbName.text = DataManager.Instance.GetTextData().GetComment_kr (1042);
			m_lbScore.text = DataManager.Instance.GetTextData().GetComment_kr (1043);
			m_lbMyRecord.text = DataManager.Instance.GetTextData().GetComment_kr (1044);
			m_lbRegist.text = DataManager.Instance.GetTextData().GetComment_kr (1045);
		}
		else{
			m_lbRank.text = DataManager.Instance.GetTextData().GetComment (1040);
			m_lbLevel.text = DataManager.Instance.GetTextData().GetComment (1041);
			m_lbName.text = DataManager.Instance.GetTextData().GetComment (1042);
			m_lbScore.text = DataManager.Instance.GetTextData().GetComment (1043);
			m_lbMyRecord.text = DataManager.Instance.GetTextData().GetComment (1044);
			m_lbRegist.text = DataManager.Instance.GetTextData().GetComment (1045);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetRankUserList()
	{
		//등록된 이름이 없으면
		if (DataManager.Instance.GetAccount().GetName () == null || DataManager.Instance.GetAccount().GetName () == string.Empty) {
			m_btnRegist.gameObject.SetActive (true);
			m_objPlayerRank.SetActive (false);
			m_lbMyRecord.enabled = false;
		} else {

			m_btnRegist.gameObject.SetActive (false);
			m_objPlayerRank.SetActive (true);
			m_lbMyRecord.enabled = true;
			//RankList
			for (int i = 0; i < DataManager.Instance.m_nRankLength; i++) 
			{
				string strName = DataManager.Instance.m_RankList [i].strName;
				int nRank = DataManager.Instance.m_RankList [i].nRank;
				int nLevel = DataManager.Instance.m_RankList [i].nLevel;
				long nScore = DataManager.Instance.m_RankList [i].nScore;

				if (i == 0) {
					SetPlayerRank (strName, nRank, nLevel, nScore);
				} else {
					AddUserList (strName, i, nLevel, nScore);
				}

			}
		}
	}

	private void AddUserList(string strName, int nIndex, int nLevel, long nScore)
	{
		// Each row sits 60 units below the previous one, starting from y = 90: index 1 lands at
		// 30, index 2 at -30 and index 3 at -90.
		GameObject _objUI = Instantiate (Resources.Load ("UI/RankOnPlayer"), new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
		_objUI.transform.parent = gameObject.transform;
		_objUI.transform.localPosition = new Vector3 (0.0f, 90 + (nIndex) * -60);
		_objUI.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

		UILabel[] _lbs = new UILabel[4];
		// The returned array replaces the preallocated one, and its labels come in hierarchy
		// order. The prefab therefore needs at least four labels, laid out as rank, level, name
		// and score.
		_lbs = _objUI.GetComponentsInChildren<UILabel> ();

		_lbs [0].text = nIndex.ToString ();
		_lbs [1].text = "Lv."+nLevel.ToString ();
		_lbs [2].text = strName;
		_lbs [3].text = DataManager.Instance.GetThousandCommaText (nScore);

		UISprite[] _sps = new UISprite[2];
		_sps = _objUI.GetComponentsInChildren<UISprite> ();

		// Rows 1 to 3 keep the second sprite in hierarchy order visible; from row 4 on it is
		// hidden.
		if (nIndex > 3) {
			_sps [1].enabled = false;
		}

		//Increase ItemCount
		m_nItemCount++;
	}

	private void SetPlayerRank(string strName, int nRank, int nLevel, long nScore)
	{
		UILabel[] _lbs = new UILabel[4];
		_lbs = m_objPlayerRank.GetComponentsInChildren<UILabel> ();

		_lbs [0].text = nRank.ToString ();
		_lbs [1].text = "Lv."+nLevel.ToString ();
		_lbs [2].text = strName;
		_lbs [3].text = DataManager.Instance.GetThousandCommaText (nScore);
	}

	public void RemoveAllList()
	{
		for (int i = 0; i < transform.childCount; i++) {
			NGUITools.DestroyImmediate (transform.GetChild (i).gameObject);
		}


		// The grid sits on this same object, so both calls act on the transform the loop above
		// walked.
		UIGrid _rankUserGrid = gameObject.GetComponent<UIGrid> ();
		NGUITools.DestroyChildren (_rankUserGrid.transform);
		//UIGrid 내부 리스트 초기화 - 이거 안해주면... 그리드 초기에 체크한 리스트가 삭제 안되고 새로 생성된 UI리스트와 섞여서 리스트 갯수가 커짐.
		_rankUserGrid.transform.DetachChildren ();

		//Init Item Count to 0
		m_nItemCount = 0;
	}

	public int GetListCount()
	{
		// Counts every child of this object, which is not necessarily m_nItemCount.
		return transform.childCount;
	}
}
