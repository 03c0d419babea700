/*
 * Builds and refreshes a quest panel: 11 achievement rows instantiated from a prefab under this
 * grid, and 3 daily-quest rows that already exist in m_objDayQuest. Start looks up the "UI Root"
 * object first, so every row's claim button can be pointed at it. It then fills both lists from
 * DataManager quest data and account progress. The Add methods build rows and capture each row's
 * notify sprite, and the Set methods later rewrite progress on those same rows and rely on that
 * capture. Update fades each visible notify sprite in and out every frame.
 */
using UnityEngine;

public class QuestAddList : MonoBehaviour {
	GameObject m_objUIRoot;
	/// <summary>
	/// Indexed by achievement slot 0–10; the same slot number is cast to E_ACHIEVE to read account
	/// progress.
	/// </summary>
	GameObject[] m_objAchieveList = new GameObject[11];
	/// <summary>
	/// Filled from outside this class; the daily-quest code indexes it 0–2 and uses each entry
	/// without a null check.
	/// </summary>
	public GameObject[] m_objDayQuest = new GameObject[3];

	UISprite[] m_sprAchieveNotify = new UISprite[11];
	UISprite[] m_sprDayQuestNotify = new UISprite[3];
	/// <summary>
	/// Per-slot fade direction: false fades the sprite out, true fades it back in.
	/// </summary>
	bool[] m_bAchieveNotifyBlink = new bool[11];
	bool[] m_bDayQuestNotifyBlink = new bool[3];

	// Use this for initialization
	void Start () {
		m_objUIRoot = GameObject.Find ("UI Root");

		InitAchieveList (); // 업적 퀘스트 초기화
		InitDailyQuestList (); // 일퀘스트 초기화
	}
	
	// Update is called once per frame
	void Update () {
		UpdateNotify ();
	}

	/// <summary>
	/// Alpha moves by 2 per second, so a sprite goes from 1 to 0 in 0.5 s and back in another 0.5
	/// s, a one-second blink; at 60 fps each frame changes it by about 0.033. Reaching a bound
	/// clamps the alpha and flips the direction flag.
	/// </summary>
	void UpdateNotify() {
		for (int i = 0; i < 3; i++) {
			// This returns rather than skipping, so a slot without a captured sprite also stops
			// the later slots and the whole achievement loop for this frame.
			if (!m_sprDayQuestNotify[i])
				return;

			if (m_sprDayQuestNotify[i].enabled) {	// 위젯이 켜져 있을때만 깜빡거린다.
				if (!m_bDayQuestNotifyBlink[i]) {
					m_sprDayQuestNotify[i].alpha -= Time.deltaTime * 2f;
					if (m_sprDayQuestNotify[i].alpha <= 0f) {
						m_sprDayQuestNotify[i].alpha = 0f;
						m_bDayQuestNotifyBlink[i] = true;
					}
				} else {
					m_sprDayQuestNotify[i].alpha += Time.deltaTime * 2f;
					if (m_sprDayQuestNotify[i].alpha >= 1f) {
						m_sprDayQuestNotify[i].alpha = 1f;
						m_bDayQuestNotifyBlink[i] = false;
					}
				}
			}
		}

		for (int i = 0; i < 11; i++) {
			if (!m_sprAchieveNotify[i])
				return;
			
			if (m_sprAchieveNotify[i].enabled) {	// 위젯이 켜져 있을때만 깜빡거린다.
				
				if (!m_bAchieveNotifyBlink[i]) {
					m_sprAchieveNotify[i].alpha -= Time.deltaTime * 2f;
					if (m_sprAchieveNotify[i].alpha <= 0f) {
						m_sprAchieveNotify[i].alpha = 0f;
						m_bAchieveNotifyBlink[i] = true;
					}
				} else {
					m_sprAchieveNotify[i].alpha += Time.deltaTime * 2f;
					if (m_sprAchieveNotify[i].alpha >= 1f) {
						m_sprAchieveNotify[i].alpha = 1f;
						m_bAchieveNotifyBlink[i] = false;
					}
				}
				
			}
		}
	}
	
	/// <summary>
	/// Returns the first achievement row, or null until InitAchieveList has filled the array.
	/// </summary>
	public GameObject IsAchieveList() {
		return m_objAchieveList [0];
	}
	
	public void InitAchieveList () {
		for (int i = 0; i < 11; i++) {
			// GetID maps the list position to a quest ID, while the position itself, cast to
			// E_ACHIEVE, selects the account's progress.
			int nID = DataManager.Instance.GetQuestData().GetID(i);

			string strComment;
			if(DataManager.Instance.GetAccount().m_eLanguageOption == SystemLanguage.Korean)
				strComment = DataManager.Instance.GetQuestData().GetComment_kr(nID);
			else
				strComment = DataManager.Instance.GetQuestData().GetComment(nID);

			int nReward = DataManager.Instance.GetQuestData().GetReward(nID);
			int nCondition = DataManager.Instance.GetQuestData().GetCondition(nID);
			int nCurCondition = DataManager.Instance.GetAccount().GetAchieve((E_ACHIEVE)i).GetCurCondition();
			bool bAcquired = DataManager.Instance.GetAccount().GetAchieve((E_ACHIEVE)i).GetAcquired();

			AddAchieveList(i, nID, strComment, nCondition, nCurCondition, nReward, bAcquired);
		}

		// After all rows exist, the grid lays them out and the scroll view is moved back to its
		// start.
		GetComponent<UIGrid>().Reposition();
		GetComponentInParent<UIScrollView> ().ResetPosition ();
	}

	/// <summary>
	/// Refreshes progress, reward, slider and button on rows built by InitAchieveList; the comment
	/// and ID labels keep their current text.
	/// </summary>
	public void SetAchieveList() {
		for (int i = 0; i < 11; i++) {
			int nID = DataManager.Instance.GetQuestData().GetID(i);

			int nReward = DataManager.Instance.GetQuestData().GetReward(nID);

			int nCondition = DataManager.Instance.GetQuestData().GetCondition(nID);
			int nCurCondition = DataManager.Instance.GetAccount().GetAchieve((E_ACHIEVE)i).GetCurCondition();
			bool bAcquired = DataManager.Instance.GetAccount().GetAchieve((E_ACHIEVE)i).GetAcquired();

			SetAchieve(i, nCondition, nCurCondition, nReward, bAcquired);
		}
	}

	void AddAchieveList(int nIndex, int nID, string strComment, int nCondition, int nCurCondition, int nReward, bool bAcquired) {
		// The initial y offset is 90 units per row, e.g. index 3 starts at y = -270.
		GameObject clone = Instantiate(Resources.Load("UI/QuestList")
			, new Vector3(0, -(90*nIndex), 0), Quaternion.identity) as GameObject;
		// Parenting under this transform makes the row a grid child, which GetItemListIndex and
		// GetInventoryCount then count.
		clone.transform.parent = transform;
		clone.transform.localScale = new Vector3(1, 1, 1);

		// 라벨
		UILabel[] lb = new UILabel[4];
		// The label order in the prefab hierarchy fixes their roles: 0 comment, 1 ID, 2 progress,
		// 3 reward.
		lb = clone.GetComponentsInChildren<UILabel>();
		lb[0].text = strComment;
		lb[1].text = nID.ToString();
		// Example: progress 7 with condition 10 shows "(7/10)".
		lb[2].text = "("+nCurCondition.ToString()+"/"+nCondition.ToString()+")";
		// When the reward is already acquired, this label keeps whatever text it had.
		if(!bAcquired)
			lb[3].text = "+" + nReward.ToString();

		// Notify
		UISprite[] sprite = new UISprite[6];
		sprite = clone.GetComponentsInChildren<UISprite> ();
		// The sixth UISprite found is the notify badge; it starts hidden and is stored so that
		// Update and SetAchieve can reach it.
		if (sprite [5]) {
			sprite [5].enabled = false;
			m_sprAchieveNotify[nIndex] = sprite [5];
		}

		UISlider bar = clone.GetComponentInChildren<UISlider>();
		// Example: 7 of 10 sets the slider to 0.7.
		bar.value = (float)nCurCondition / (float)nCondition;
		
		UIButton btn = clone.GetComponentInChildren<UIButton>();
		if (btn) {
			btn.GetComponent<UIButtonMessage>().target = m_objUIRoot;
			// The button is disabled by default and enabled only once progress reaches the
			// condition, which also shows the notify badge.
			btn.isEnabled = false;
			if(nCondition <= nCurCondition) { // 조건이 널널함
				btn.isEnabled = true;
				m_sprAchieveNotify[nIndex].enabled = true;
			}

			// An acquired reward hides both the button and the badge, overriding the claimable
			// state set just above.
			if(bAcquired) { // 이미 받았음
				btn.gameObject.SetActive(!bAcquired);
				m_sprAchieveNotify[nIndex].enabled = false;
			}
		}
		
		m_objAchieveList [nIndex] = clone;
	}

	public void SetAchieve(int nIndex, int nCondition, int nCurCondition, int nReward, bool bAcquired) {
		
		UILabel[] lb = new UILabel[4];
		// Labels are looked up again on the stored row, so the same 0–3 order is assumed.
		lb = m_objAchieveList [nIndex].GetComponentsInChildren<UILabel> ();
		lb [2].text = "(" + nCurCondition.ToString () + "/" + nCondition.ToString () + ")";
		
		if (!bAcquired)
			lb [3].text = "+" + nReward.ToString ();
		
		UISlider bar = m_objAchieveList [nIndex].GetComponentInChildren<UISlider> ();
		bar.value = (float)nCurCondition / (float)nCondition;
		
		UIButton btn = m_objAchieveList [nIndex].GetComponentInChildren<UIButton> ();
		if (btn) {
			btn.GetComponent<UIButtonMessage> ().target = m_objUIRoot;
			btn.isEnabled = false;
			if (nCondition <= nCurCondition) { // 조건이 널널함
				btn.isEnabled = true;
				// The null check covers rows where no notify sprite was captured.
				if(m_sprAchieveNotify[nIndex])
					m_sprAchieveNotify[nIndex].enabled = true;
			}
			
			if (bAcquired) { // 이미 받았음
				btn.gameObject.SetActive (!bAcquired);
				if(m_sprAchieveNotify[nIndex])
					m_sprAchieveNotify[nIndex].enabled = false;
			}
		}
	}

	public void InitDailyQuestList () {
		for (int i = 0; i < 3; i++) {
			// Daily quests use fixed IDs 2001–2003, while account progress is read by position
			// 0–2.
			int nIndex = i + 2001;

			string strComment;
			if(DataManager.Instance.GetAccount().m_eLanguageOption == SystemLanguage.Korean)
				strComment = DataManager.Instance.GetQuestData().GetComment_kr(nIndex);
			else
				strComment = DataManager.Instance.GetQuestData().GetComment(nIndex);

			int nReward = DataManager.Instance.GetQuestData().GetReward(nIndex);
			int nCondition = DataManager.Instance.GetQuestData().GetCondition(nIndex);
			int nCurCondition = DataManager.Instance.GetAccount().GetDailyQuest(i).GetCurCondition();
			bool bAcquired = DataManager.Instance.GetAccount().GetDailyQuest(i).GetAcquired();

			AddDailyQuestList(i, nIndex, strComment, nCondition, nCurCondition, nReward, bAcquired);

		}
	}

	/// <summary>
	/// Unlike SetAchieveList, this also rewrites the comment and ID labels, so a language change
	/// shows up on daily rows.
	/// </summary>
	public void SetDailyQuestList() {
		for (int i = 0; i < 3; i++) {
			int nIndex = i + 2001;

			string strComment;
			if(DataManager.Instance.GetAccount().m_eLanguageOption== SystemLanguage.Korean)
				strComment = DataManager.Instance.GetQuestData().GetComment_kr(nIndex);
			else
				strComment = DataManager.Instance.GetQuestData().GetComment(nIndex);

			int nReward = DataManager.Instance.GetQuestData().GetReward(nIndex);

			int nCondition = DataManager.Instance.GetQuestData().GetCondition(nIndex);
			int nCurCondition = DataManager.Instance.GetAccount().GetDailyQuest(i).GetCurCondition();
			bool bAcquired = DataManager.Instance.GetAccount().GetDailyQuest(i).GetAcquired();

			SetDailyQuest(i, strComment, nCondition, nCurCondition, nReward, bAcquired);
		}
	}

	/// <summary>
	/// Fills an existing row from m_objDayQuest instead of instantiating one; nID is only
	/// displayed.
	/// </summary>
	void AddDailyQuestList(int nIndex, int nID, string strComment, int nCondition, int nCurCondition, int nReward, bool bAcquired) {

		// 라벨
		UILabel[] lb = new UILabel[4];
		lb = m_objDayQuest[nIndex].GetComponentsInChildren<UILabel>();
		lb[0].text = strComment;
		lb[1].text = nID.ToString();
		lb[2].text = "("+nCurCondition.ToString()+"/"+nCondition.ToString()+")";
		if(!bAcquired)
			lb[3].text = "+" + nReward.ToString();

		// Notify
		UISprite[] sprite = new UISprite[6];
		sprite = m_objDayQuest[nIndex].GetComponentsInChildren<UISprite> ();
		// Uses the same sixth-sprite convention as the achievement rows.
		if (sprite [5]) {
			sprite [5].enabled = false;
			m_sprDayQuestNotify[nIndex] = sprite [5];
		}

		UISlider bar = m_objDayQuest[nIndex].GetComponentInChildren<UISlider>();
		bar.value = (float)nCurCondition / (float)nCondition;
		
		UIButton btn = m_objDayQuest[nIndex].GetComponentInChildren<UIButton>();
		if (btn) {
			btn.GetComponent<UIButtonMessage>().target = m_objUIRoot;
			btn.isEnabled = false;
			if(nCondition <= nCurCondition) { // 조건이 널널함
				btn.isEnabled = true;
				m_sprDayQuestNotify[nIndex].enabled = true;
			}
			
			if(bAcquired) { // 이미 받았음
				btn.gameObject.SetActive(!bAcquired);
				m_sprDayQuestNotify[nIndex].enabled = false;
			}
		}
	}

	public void SetDailyQuest(int nIndex, string strComment, int nCondition, int nCurCondition, int nReward, bool bAcquired) {

		// Rebuilds the quest ID the same way InitDailyQuestList does, so nIndex must be 0–2.
		int nID = nIndex + 2001;

		UILabel[] lb = new UILabel[4];
		lb = m_objDayQuest[nIndex].GetComponentsInChildren<UILabel> ();
		lb [0].text = strComment;
		lb [1].text = nID.ToString();
		lb [2].text = "(" + nCurCondition.ToString () + "/" + nCondition.ToString () + ")";
		
		if (!bAcquired)
			lb [3].text = "+" + nReward.ToString ();
		
		UISlider bar = m_objDayQuest[nIndex].GetComponentInChildren<UISlider>();
		bar.value = (float)nCurCondition / (float)nCondition;
		
		UIButton btn = m_objDayQuest[nIndex].GetComponentInChildren<UIButton>();
		if (btn) {
			btn.GetComponent<UIButtonMessage>().target = m_objUIRoot;
			btn.isEnabled = false;
			if(nCondition <= nCurCondition) { // 조건이 널널함
				btn.isEnabled = true;
				if(m_sprDayQuestNotify[nIndex])
					m_sprDayQuestNotify[nIndex].enabled = true;
			}
			
			if(bAcquired) { // 이미 받았음
				btn.gameObject.SetActive(!bAcquired);
				if(m_sprDayQuestNotify[nIndex])
					m_sprDayQuestNotify[nIndex].enabled = false;
			}
		}
	}

	/// <summary>
	/// Compares each direct child with obj and returns 0 both for the first child and when obj is
	/// not a child at all.
	/// </summary>
	public int GetItemListIndex(GameObject obj) {
		for (int i = 0; i < transform.childCount; i++) {
			GameObject child = transform.GetChild (i).gameObject;
			if(object.Equals(obj, child)) {
				return i;
			}
		}
		return 0;
	}
	/// <summary>
	/// The grid sits on this same object, so its transform is this transform. Children are
	/// destroyed, cleared again through NGUITools, and any that remain are detached, leaving
	/// childCount at zero.
	/// </summary>
	public void RemoveAllInventoryList() {
		for (int i = 0; i < transform.childCount; i++) {
			NGUITools.DestroyImmediate(transform.GetChild(i).gameObject);
		}
		
		UIGrid grid = GetComponent<UIGrid>();
		NGUITools.DestroyChildren(grid.transform);
		grid.transform.DetachChildren();
	}
	
	/// <summary>
	/// Counts all direct children, including the achievement rows added by AddAchieveList.
	/// </summary>
	public int GetInventoryCount() {
		return this.transform.childCount;
	}
}
