/*
 * Builds and refreshes the item shop list. Start finds "UI Root", then InitItemList creates one
 * row per item from the "UI/SelectBuyItem" prefab, filled with item data from DataManager and the
 * account's owned and locked flags for each position. SetItemList later updates those rows in
 * place through SetItemOwned, which relies on the rows stored by InitItemList. Labels and sprites
 * in each row are picked by their order in the prefab.
 */
using UnityEngine;

public class StoreItemAddList : MonoBehaviour
{
    /// <summary>
    /// Rows by item index. The size matches the 13 iterations, and SetItemOwned indexes it
    /// directly.
    /// </summary>
    private GameObject[] m_objItemList = new GameObject[13];
    private GameObject m_objUIRoot;

    // Use this for initialization
    private void Start()
    {
        m_objUIRoot = GameObject.Find("UI Root");

        InitItemList();
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public GameObject IsItemList()
    {
        return m_objItemList[0];
    }

    public void InitItemList()
    {
        for (var i = 0; i < 13; ++i)
        {
            var nID = DataManager.Instance.GetItemData().GetID(i);
            var strPic = DataManager.Instance.GetItemData().GetPicture(nID);
            var strName = DataManager.Instance.GetItemData().GetName(nID);

            string strComment;
            // Korean picks the Korean comment text; every other language gets the default one.
            if (DataManager.Instance.GetAccount().m_eLanguageOption == SystemLanguage.Korean)
                strComment = DataManager.Instance.GetItemData().GetComment_kr(nID);
            else
                strComment = DataManager.Instance.GetItemData().GetComment(nID);

            var nPrice = DataManager.Instance.GetItemData().GetPrice(nID);
            var bOwned = DataManager.Instance.GetAccount().GetItem(i).GetOwned();
            var bLocked = DataManager.Instance.GetAccount().GetItem(i).GetLocked();

            AddItemList(i, strName, strComment, strPic, nPrice, bOwned, bLocked);
        }

        var grid = GetComponent<UIGrid>();
        grid.Reposition();

        var scrollView = GetComponentInParent<UIScrollView>();
        scrollView.ResetPosition();
    }

    public void SetItemList()
    {
        for (var i = 0; i < 13; ++i)
        {
            var nID = DataManager.Instance.GetItemData().GetID(i);
            var nPrice = DataManager.Instance.GetItemData().GetPrice(nID);
            var bOwned = DataManager.Instance.GetAccount().GetItem(i).GetOwned();
            var bLocked = DataManager.Instance.GetAccount().GetItem(i).GetLocked();

            SetItemOwned(i, nPrice, bOwned, bLocked);
        }
    }

    /// <summary>
    /// Labels 0 to 2 hold name, comment and price. Sprite 1 gets the item picture, and sprite 2 is
    /// hidden once the item is owned, when the price text becomes "OWNED".
    /// </summary>
    private void AddItemList(int nIndex, string strName, string strComment, string strPic, int nPrice,
        bool bOwned, bool bLocked)
    {
        var newRow = (GameObject) Instantiate(
            Resources.Load("UI/SelectBuyItem"),
            new Vector3(0, 0 - 160 * nIndex, 0),
            Quaternion.identity);

        newRow.transform.parent = transform;
        newRow.transform.localScale = new Vector3(1, 1, 1);

        var vLabels = new UILabel[3];

        vLabels = newRow.GetComponentsInChildren<UILabel>();
        vLabels[0].text = strName;
        vLabels[1].text = strComment;
        vLabels[2].text = nPrice.ToString();

        var vSprites = new UISprite[4];
        vSprites = newRow.GetComponentsInChildren<UISprite>();
        vSprites[1].spriteName = strPic;

        vSprites[2].enabled = true;
        if (bOwned)
        {
            vSprites[2].enabled = false;
            vLabels[2].text = "OWNED";
        }

        var button = newRow.GetComponentInChildren<UIButton>();
        button.GetComponent<UIButtonMessage>().target = m_objUIRoot;
        // The button is enabled only for an item that is neither locked nor owned: a locked item
        // disables it, otherwise ownership decides.
        button.isEnabled = !bLocked;
        if (bLocked == false)
            button.isEnabled = !bOwned;

        m_objItemList[nIndex] = newRow;
    }

    /// <summary>
    /// The price text and sprite 2 are restored first, so a row that is no longer owned shows its
    /// price again.
    /// </summary>
    public void SetItemOwned(int nIndex, int nPrice, bool bOwned, bool bLocked)
    {
        var vLabels = new UILabel[3];
        vLabels = m_objItemList[nIndex].GetComponentsInChildren<UILabel>();
        vLabels[2].text = nPrice.ToString();

        var vSprites = new UISprite[4];
        vSprites = m_objItemList[nIndex].GetComponentsInChildren<UISprite>();
        vSprites[2].enabled = true;
        if (bOwned)
        {
            vSprites[2].enabled = false;
            vLabels[2].text = "OWNED";
        }

        var button = m_objItemList[nIndex].GetComponentInChildren<UIButton>();
        button.GetComponent<UIButtonMessage>().target = m_objUIRoot;
        button.isEnabled = !bLocked;
        if (bLocked == false)
            button.isEnabled = !bOwned;
    }

    // Return a index of an item list with an item object
    public int GetItemListIndex(GameObject obj)
    {
        // Look up item datas
        for (var i = 0; i < transform.childCount; ++i)
        {
            var objItem = transform.GetChild(i).gameObject;
            if (Equals(obj, objItem))
                return i;
        }

        // Also returned when obj is not a child, the same value as a match on the first child.
        return 0;
    }

    public void RemoveAllInventoryList()
    {
        for (var n = 0; n < transform.childCount; ++n)
            NGUITools.DestroyImmediate(transform.GetChild(n).gameObject);

        // The grid sits on this same object, so the destroy and detach calls act on the same
        // children as the loop.
        var grid = GetComponent<UIGrid>();

        NGUITools.DestroyChildren(grid.transform);

        grid.transform.DetachChildren();
    }

    public int GetInventoryCount()
    {
        // Counts every child of this transform, not only the item rows.
        return transform.childCount;
    }
}
