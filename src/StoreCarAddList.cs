/*
 * Builds and refreshes the car shop list. Start finds the "UI Root" object, then InitItemList
 * creates one row per car from the "UI/SelectBuyCar" prefab, filling it from DataManager car data
 * and from the account's per-car price, discount and open state. SetItemList later updates the
 * existing rows in place through SetCarOpen and then SetPrice. For open cars, SetLeveltoPrice
 * replaces the shown cost with a gem, free-video or locked tag when the car is close to the
 * account's maximum car level. When the free-video slot is chosen, its notice sprite is stored and
 * Update makes it blink, and inside each row the labels and sprites are picked by their order in
 * the prefab.
 */
using UnityEngine;

public class StoreCarAddList : MonoBehaviour
{
    /// <summary>
    /// Rows by car index, filled by AddCarList. The size matches the 34 iterations in InitItemList
    /// and SetItemList, and the Set methods index it directly, so InitItemList has to run first.
    /// </summary>
    private GameObject[] m_objCarList = new GameObject[34];
    /// <summary>
    /// Found by name in Start and set as the target of every row button's UIButtonMessage.
    /// </summary>
    private GameObject m_objUIRoot;
    /// <summary>
    /// Notice sprite of the row that currently offers a free car, set only by SetLeveltoPrice. It
    /// stays null until such a row exists, and UpdateFreeCarNotify does nothing while it is null.
    /// </summary>
    private UISprite m_sprFreeCarNotice;

    /// <summary>
    /// Blink direction: false while the notice fades out, true while it fades back in.
    /// </summary>
    private bool m_bFreeCarNotifyBlink = false;

    // Use this for initialization
    private void Start()
    {
        // Must come before InitItemList, because AddCarList hands this object to each row's
        // button.
        m_objUIRoot = GameObject.Find("UI Root");

        InitItemList();
    }

    // Update is called once per frame
    private void Update()
    {
        UpdateFreeCarNotify();
    }

    /// <summary>
    /// Fades the free-car notice between alpha 1 and 0 at 2 units per second and flips direction at
    /// each end, so one fade takes half a second and a full blink takes one second. It animates
    /// only while the sprite is enabled, so disabling it through SetEnableFreeCarNotice or a row
    /// refresh stops the blink.
    /// </summary>
    private void UpdateFreeCarNotify()
    {
        if (!m_sprFreeCarNotice)
            return;

        if (m_sprFreeCarNotice.enabled)
        {
            if (m_bFreeCarNotifyBlink == false)
            {
                m_sprFreeCarNotice.alpha -= Time.deltaTime * 2.0f;

                if (m_sprFreeCarNotice.alpha <= 0.0f)
                {
                    // Clamping keeps a long frame from pushing alpha below 0 before the direction
                    // flips.
                    m_sprFreeCarNotice.alpha = 0.0f;
                    m_bFreeCarNotifyBlink = true;
                }
            }
            else
            {
                m_sprFreeCarNotice.alpha += Time.deltaTime * 2.0f;

                if (m_sprFreeCarNotice.alpha >= 1.0f)
                {
                    // Same clamp at the top, so alpha never exceeds 1 before fading out again.
                    m_sprFreeCarNotice.alpha = 1.0f;
                    m_bFreeCarNotifyBlink = false;
                }
            }
        }
    }

    /// <summary>
    /// Has no effect until SetLeveltoPrice has stored a notice sprite.
    /// </summary>
    public void SetEnableFreeCarNotice(bool bEnable)
    {
        if (m_sprFreeCarNotice)
            m_sprFreeCarNotice.enabled = bEnable;
    }

    /// <summary>
    /// Returns the first row, which is null until InitItemList has created the rows.
    /// </summary>
    public GameObject IsCarList()
    {
        return m_objCarList[0];
    }

    /// <summary>
    /// Creates every row with Instantiate; a second call adds a further set of rows under this
    /// object, and the array then holds only the newest ones.
    /// </summary>
    public void InitItemList()
    {
        for (var i = 0; i < 34; ++i)
        {
            // The position i maps to a car ID for the static car data, while the account's per-car
            // state is read by the position i itself.
            var nID = DataManager.Instance.GetCarData().GetID(i);
            var nLevel = DataManager.Instance.GetCarData().GetLevel(nID);
            var strPic = DataManager.Instance.GetCarData().GetPicture(nID);
            var strName = DataManager.Instance.GetCarData().GetName(nID);
            var strComment = DataManager.Instance.GetCarData().GetComment(nID);
            var fSpeed = DataManager.Instance.GetCarData().GetSpeed(nID);
            var fCorner = DataManager.Instance.GetCarData().GetCorner(nID);

            var nPrice = DataManager.Instance.GetAccount().GetCar(i).GetPrice();
            var nDiscount = DataManager.Instance.GetAccount().GetCar(i).GetDiscount();
            var bOpen = DataManager.Instance.GetAccount().GetCar(i).GetOpen();

            // The price handed to the row is already reduced by the discount and the account rate,
            // see OffCost.
            var nOffPrice = OffCost(nPrice, nDiscount);

            AddCarList(i, strName, strPic,
                fSpeed, fCorner, nOffPrice, nDiscount, bOpen);
        }

        // The grid must sit on this object and the scroll view on a parent. Reposition lays out
        // the new rows and ResetPosition moves the scroll view back to its start.
        var grid = GetComponent<UIGrid>();
        grid.Reposition();

        var scrollView = GetComponentInParent<UIScrollView>();
        scrollView.ResetPosition();
    }

    /// <summary>
    /// Refreshes rows built by InitItemList without recreating them. SetCarOpen must run before
    /// SetPrice: SetCarOpen enables the button for open cars and writes "Locked" for closed ones,
    /// then SetPrice overwrites the price of open cars, and SetLeveltoPrice may disable the button
    /// again for locked level slots.
    /// </summary>
    public void SetItemList()
    {
        for (var i = 0; i < 34; ++i)
        {
            var nID = DataManager.Instance.GetCarData().GetID(i);
            var nPrice = DataManager.Instance.GetAccount().GetCar(i).GetPrice();
            var nDiscount = DataManager.Instance.GetAccount().GetCar(i).GetDiscount();
            var bOpen = DataManager.Instance.GetAccount().GetCar(i).GetOpen();
            var strName = DataManager.Instance.GetCarData().GetName(nID);
            var nOffPrice = OffCost(nPrice, nDiscount);

            SetCarOpen(i, strName, bOpen);
            SetPrice(i, nOffPrice, nDiscount, bOpen);
        }
    }

    /// <summary>
    /// Instantiates one row and fills it. The start position is 160 units lower per index (index 3
    /// starts at y = -480), though UIGrid.Reposition in InitItemList lays the rows out afterwards.
    /// Labels in GetComponentsInChildren order are speed caption, cornering caption, name, price
    /// and discount badge. Sprites 5, 6 and 9 are the car picture, the currency icon and the
    /// free-car notice, and sprite 7 is shown only when there is a discount.
    /// </summary>
    private void AddCarList(int nIndex, string strName, string strPic,
        float fSpeed, float fCorner, long nPrice, int nDiscount, bool bOpen)
    {
        var newRow = (GameObject) Instantiate(
            Resources.Load("UI/SelectBuyCar"),
            new Vector3(0, 0 - 160 * nIndex, 0),
            Quaternion.identity);

        // Assigning the parent this way keeps the world scale, so the local scale is reset to 1 to
        // match the list.
        newRow.transform.parent = transform;
        newRow.transform.localScale = new Vector3(1, 1, 1);

        var vLabels = new UILabel[5];

        vLabels = newRow.GetComponentsInChildren<UILabel>();
        vLabels[0].text = "Speed";
        vLabels[1].text = "Cornering";
        vLabels[2].text = strName;

        // nPrice comes already discounted by OffCost, so it is shown as it is.
        vLabels[3].text = GetThousandCommaText(nPrice);
        vLabels[4].enabled = true;

        if (nDiscount <= 0)
            vLabels[4].enabled = false;

        // The text is set even when the badge is hidden; a discount of 25 reads "25%" over "off"
        // on two lines.
        vLabels[4].text = (nDiscount + "%\noff").ToString();

        var vSprites = new UISprite[10];
        vSprites = newRow.GetComponentsInChildren<UISprite>();
        // The free-car notice starts hidden; only SetLeveltoPrice turns it on for the free slot.
        vSprites[9].enabled = false;

        vSprites[5].spriteName = strPic;
        // A closed car shows a black silhouette, a lock icon, a generic name built from the index
        // (index 4 gives "RaceCar5") and "Locked" instead of the price.
        if (!bOpen)
        {
            vSprites[5].color = new Color(0, 0, 0);
            vSprites[6].spriteName = "coin_lock";
            vLabels[2].text = "RaceCar" + (nIndex + 1);
            vLabels[3].text = "Locked";
        }
        else
        {
            vSprites[6].spriteName = "coin_gold";
        }
        vSprites[6].enabled = true;
        vSprites[7].enabled = true;

        if (nDiscount <= 0)
            vSprites[7].enabled = false;

        var vSliders = new UISlider[2];
        vSliders = newRow.GetComponentsInChildren<UISlider>();
        // Stats are scaled by 0.04, so a stat of 25 fills the slider and 12.5 fills half of it.
        vSliders[0].value = fSpeed * 0.04f;
        vSliders[1].value = fCorner * 0.04f;

        var button = newRow.GetComponentInChildren<UIButton>();
        button.GetComponent<UIButtonMessage>().target = m_objUIRoot;
        // Closed cars get a disabled button; SetLeveltoPrice may still disable an open one.
        button.isEnabled = bOpen;

        // Stored before the early return, so closed rows can be updated later too.
        m_objCarList[nIndex] = newRow;

        if (!bOpen)
            return;

        // Only open cars get the level-based price override.
        SetLeveltoPrice(nIndex, vSprites[6], vLabels[3], button, vSprites[9]);
    }

    /// <summary>
    /// Rewrites a whole existing row. Unlike the AddCarList path, nPrice here is the undiscounted
    /// price, and the discount is applied locally without the account rate: 1000 at 20 gives 1000 ×
    /// 0.8 = 800.
    /// </summary>
    private void SetCarList(int nIndex, string strName, string strPic,
        float fSpeed, float fCorner, long nPrice, int nDiscount, bool bOpen)
    {
        var vLabels = new UILabel[5];

        vLabels = m_objCarList[nIndex].GetComponentsInChildren<UILabel>();
        vLabels[0].text = "Speed";
        vLabels[1].text = "Cornering";
        vLabels[2].text = strName;

        double fPrice = nPrice;
        float PriceOff = 1.0f - nDiscount * 0.01f;

        // The cast truncates toward zero, so 999 at 15 gives about 849.15, shown as 849.
        nPrice = (long) (fPrice * PriceOff);

        vLabels[3].text = GetThousandCommaText(nPrice);
        vLabels[4].enabled = true;

        if (nDiscount <= 0)
            vLabels[4].enabled = false;

        vLabels[4].text = (nDiscount + "%\noff").ToString();

        var vSprites = new UISprite[10];
        vSprites = m_objCarList[nIndex].GetComponentsInChildren<UISprite>();
        vSprites[9].enabled = false;

        vSprites[5].spriteName = strPic;
        if (!bOpen)
        {
            vSprites[5].color = new Color(0, 0, 0);
            vSprites[6].spriteName = "coin_lock";
            vLabels[2].text = "RaceCar" + (nIndex + 1);
            vLabels[3].text = "Locked";
        }
        else
        {
            // Replaces the black tint a closed row may have had, since the row object is reused.
            vSprites[5].color = new Color(255, 255, 255);
            vSprites[6].spriteName = "coin_gold";
        }
        vSprites[6].enabled = true;
        vSprites[7].enabled = true;

        if (nDiscount <= 0)
            vSprites[7].enabled = false;
    }

    /// <summary>
    /// Updates the name, lock look and button of an existing row. It leaves the price label of an
    /// open car untouched, so SetPrice has to follow it.
    /// </summary>
    public void SetCarOpen(int nIndex, string strName, bool bOpen)
    {
        var vLabels = new UILabel[5];

        vLabels = m_objCarList[nIndex].GetComponentsInChildren<UILabel>();
        // For closed cars this name is replaced just below with the generic one.
        vLabels[2].text = strName;

        var vSprites = new UISprite[10];
        vSprites = m_objCarList[nIndex].GetComponentsInChildren<UISprite>();
        vSprites[9].enabled = false;

        if (!bOpen)
        {
            vSprites[5].color = new Color(0, 0, 0);
            vSprites[6].spriteName = "coin_lock";
            vLabels[2].text = "RaceCar" + (nIndex + 1);
            vLabels[3].text = "Locked";
        }
        else
        {
            vSprites[5].color = new Color(255, 255, 255);
            vSprites[6].spriteName = "coin_gold";
        }

        var button = m_objCarList[nIndex].GetComponentInChildren<UIButton>();
        button.GetComponent<UIButtonMessage>().target = m_objUIRoot;
        button.isEnabled = bOpen;
    }

    /// <summary>
    /// Rewrites the price, discount badge and currency icon of an open car; closed rows keep the
    /// "Locked" text written by SetCarOpen.
    /// </summary>
    public void SetPrice(int nIndex, long nPrice, int nDiscount, bool bOpen)
    {
        if (!bOpen)
            return;

        var vLabels = new UILabel[5];
        vLabels = m_objCarList[nIndex].GetComponentsInChildren<UILabel>();

        // nPrice comes already discounted by OffCost.
        vLabels[3].text = GetThousandCommaText(nPrice);
        vLabels[4].enabled = true;

        if (nDiscount <= 0)
            vLabels[4].enabled = false;

        vLabels[4].text = (nDiscount + "%\noff").ToString();

        var vSprites = new UISprite[10];
        vSprites = m_objCarList[nIndex].GetComponentsInChildren<UISprite>();
        // Hides the notice on every refresh, so an old free slot stops blinking. SetLeveltoPrice
        // then re-enables the notice for the current slot.
        vSprites[9].enabled = false;
        vSprites[6].enabled = true;
        vSprites[7].enabled = true;

        if (nDiscount <= 0)
            vSprites[7].enabled = false;

        var button = m_objCarList[nIndex].GetComponentInChildren<UIButton>();

        if (!bOpen)
            return;

        SetLeveltoPrice(nIndex, vSprites[6], vLabels[3], button, vSprites[9]);
    }

    /// <summary>
    /// Overrides the currency icon and cost text of a car near the account's maximum car level,
    /// where the car level is index + 1. The band grows with the maximum: from 25 up, cars max-8 to
    /// max-2 cost 3, 5 (or free), 10, 30, 50, 100 and 200 gems and the last two are locked, and
    /// each lower bracket drops the most expensive step. Cars outside the band keep the gold coin
    /// and the price the caller already wrote to lbCost.
    /// </summary>
    public void SetLeveltoPrice(int nIndex, UISprite sprCoin, UILabel lbCost, UIButton button, UISprite sprNotice)
    {
        var nMaxCarLevel = DataManager.Instance.GetAccount().GetMaxCarLevel();
        var nCarLevel = nIndex + 1;

        // Set first, so a row that falls outside the band goes back to the gold icon.
        sprCoin.spriteName = "coin_gold";

        if (nMaxCarLevel >= 25)
        {
            // With a maximum of 25: car 17 (index 16) costs 3 gems, car 18 is free or 5 gems, car
            // 23 costs 200 gems, and cars 24 and 25 are locked.
            if (nCarLevel == nMaxCarLevel - 8)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(3);
            }
            else if (nCarLevel == nMaxCarLevel - 7)
            {
                // The second slot is free when the DataManager flag is set; this row's notice
                // sprite then becomes the one Update blinks.
                if (DataManager.Instance.m_bFreeCarRecover)
                {
                    sprCoin.spriteName = "coin_free_video";
                    lbCost.text = "FREE";
                    m_sprFreeCarNotice = sprNotice;
                    m_sprFreeCarNotice.enabled = true;
                }
                else
                {
                    sprCoin.spriteName = "coin_gem";
                    lbCost.text = GetThousandCommaText(5);
                }
            }
            else if (nCarLevel == nMaxCarLevel - 6)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(10);
            }
            else if (nCarLevel == nMaxCarLevel - 5)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(30);
            }
            else if (nCarLevel == nMaxCarLevel - 4)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(50);
            }
            else if (nCarLevel == nMaxCarLevel - 3)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(100);
            }
            else if (nCarLevel == nMaxCarLevel - 2)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(200);
            }
            else if (nCarLevel == nMaxCarLevel - 1)
            {
                sprCoin.spriteName = "coin_lock";
                lbCost.text = "Locked";
                // Locked slots disable the button even though the car itself is open.
                button.isEnabled = false;
            }
            else if (nCarLevel == nMaxCarLevel)
            {
                sprCoin.spriteName = "coin_lock";
                lbCost.text = "Locked";
                button.isEnabled = false;
            }
        }
        else if (nMaxCarLevel >= 20)
        {
            // For a maximum of 20 to 24, cars max-7 to max-2 cost 3, 5 or free, 10, 30, 50 and 100
            // gems. With a maximum of 20, car 13 costs 3 gems and cars 19 and 20 are locked.
            if (nCarLevel == nMaxCarLevel - 7)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(3);
            }
            else if (nCarLevel == nMaxCarLevel - 6)
            {
                if (DataManager.Instance.m_bFreeCarRecover)
                {
                    sprCoin.spriteName = "coin_free_video";
                    lbCost.text = "FREE";
                    m_sprFreeCarNotice = sprNotice;
                    m_sprFreeCarNotice.enabled = true;
                }
                else
                {
                    sprCoin.spriteName = "coin_gem";
                    lbCost.text = GetThousandCommaText(5);
                }
            }
            else if (nCarLevel == nMaxCarLevel - 5)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(10);
            }
            else if (nCarLevel == nMaxCarLevel - 4)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(30);
            }
            else if (nCarLevel == nMaxCarLevel - 3)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(50);
            }
            else if (nCarLevel == nMaxCarLevel - 2)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(100);
            }
            else if (nCarLevel == nMaxCarLevel - 1)
            {
                sprCoin.spriteName = "coin_lock";
                lbCost.text = "Locked";
                button.isEnabled = false;
            }
            else if (nCarLevel == nMaxCarLevel)
            {
                sprCoin.spriteName = "coin_lock";
                lbCost.text = "Locked";
                button.isEnabled = false;
            }
        }
        else if (nMaxCarLevel >= 15)
        {
            // For 15 to 19, cars max-6 to max-2 cost up to 50 gems, and the last two are locked.
            if (nCarLevel == nMaxCarLevel - 6)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(3);
            }
            else if (nCarLevel == nMaxCarLevel - 5)
            {
                if (DataManager.Instance.m_bFreeCarRecover)
                {
                    sprCoin.spriteName = "coin_free_video";
                    lbCost.text = "FREE";
                    m_sprFreeCarNotice = sprNotice;
                    m_sprFreeCarNotice.enabled = true;
                }
                else
                {
                    sprCoin.spriteName = "coin_gem";
                    lbCost.text = GetThousandCommaText(5);
                }
            }
            else if (nCarLevel == nMaxCarLevel - 4)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(10);
            }
            else if (nCarLevel == nMaxCarLevel - 3)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(30);
            }
            else if (nCarLevel == nMaxCarLevel - 2)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(50);
            }
            else if (nCarLevel == nMaxCarLevel - 1)
            {
                sprCoin.spriteName = "coin_lock";
                lbCost.text = "Locked";
                button.isEnabled = false;
            }
            else if (nCarLevel == nMaxCarLevel)
            {
                sprCoin.spriteName = "coin_lock";
                lbCost.text = "Locked";
                button.isEnabled = false;
            }
        }
        else if (nMaxCarLevel >= 10)
        {
            // For 10 to 14, cars max-5 to max-2 cost up to 30 gems, and the last two are locked.
            if (nCarLevel == nMaxCarLevel - 5)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(3);
            }
            else if (nCarLevel == nMaxCarLevel - 4)
            {
                if (DataManager.Instance.m_bFreeCarRecover)
                {
                    sprCoin.spriteName = "coin_free_video";
                    lbCost.text = "FREE";
                    m_sprFreeCarNotice = sprNotice;
                    m_sprFreeCarNotice.enabled = true;
                }
                else
                {
                    sprCoin.spriteName = "coin_gem";
                    lbCost.text = GetThousandCommaText(5);
                }
            }
            else if (nCarLevel == nMaxCarLevel - 3)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(10);
            }
            else if (nCarLevel == nMaxCarLevel - 2)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(30);
            }
            else if (nCarLevel == nMaxCarLevel - 1)
            {
                sprCoin.spriteName = "coin_lock";
                lbCost.text = "Locked";
                button.isEnabled = false;
            }
            else if (nCarLevel == nMaxCarLevel)
            {
                sprCoin.spriteName = "coin_lock";
                lbCost.text = "Locked";
                button.isEnabled = false;
            }
        }
        else if (nMaxCarLevel >= 7)
        {
            // For 7 to 9, max-4 costs 3, max-3 is free or 5, max-2 costs 30, and the last two are
            // locked.
            if (nCarLevel == nMaxCarLevel - 4)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(3);
            }
            else if (nCarLevel == nMaxCarLevel - 3)
            {
                if (DataManager.Instance.m_bFreeCarRecover)
                {
                    sprCoin.spriteName = "coin_free_video";
                    lbCost.text = "FREE";
                    m_sprFreeCarNotice = sprNotice;
                    m_sprFreeCarNotice.enabled = true;
                }
                else
                {
                    sprCoin.spriteName = "coin_gem";
                    lbCost.text = GetThousandCommaText(5);
                }
            }
            else if (nCarLevel == nMaxCarLevel - 2)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(30);
            }
            else if (nCarLevel == nMaxCarLevel - 1)
            {
                sprCoin.spriteName = "coin_lock";
                lbCost.text = "Locked";
                button.isEnabled = false;
            }
            else if (nCarLevel == nMaxCarLevel)
            {
                sprCoin.spriteName = "coin_lock";
                lbCost.text = "Locked";
                button.isEnabled = false;
            }
        }
        else if (nMaxCarLevel == 6)
        {
            // At exactly 6 there is no free option: cars 3, 4 and 5 cost 3, 5 and 30 gems, and car
            // 6 is locked.
            if (nCarLevel == nMaxCarLevel - 3)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(3);
            }
            else if (nCarLevel == nMaxCarLevel - 2)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(5);
            }
            else if (nCarLevel == nMaxCarLevel - 1)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(30);
            }
            else if (nCarLevel == nMaxCarLevel)
            {
                sprCoin.spriteName = "coin_lock";
                lbCost.text = "Locked";
                button.isEnabled = false;
            }
        }
        else if (nMaxCarLevel == 5)
        {
            // At 5 nothing is locked: cars 3, 4 and 5 cost 3, 5 and 30 gems.
            if (nCarLevel == nMaxCarLevel - 2)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(3);
            }
            else if (nCarLevel == nMaxCarLevel - 1)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(5);
            }
            else if (nCarLevel == nMaxCarLevel)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(30);
            }
        }
        else if (nMaxCarLevel >= 3)
        {
            // At 3 or 4, the last two cars cost 3 and 5 gems.
            if (nCarLevel == nMaxCarLevel - 1)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(3);
            }
            else if (nCarLevel == nMaxCarLevel)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(5);
            }
        }
        else if (nMaxCarLevel == 2)
        {
            // At 2, only car 2 costs 3 gems; a maximum below 2 leaves every row unchanged.
            if (nCarLevel == 2)
            {
                sprCoin.spriteName = "coin_gem";
                lbCost.text = GetThousandCommaText(3);
            }
        }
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

        // Also returned when obj is not a child, which is the same value as a match on the first
        // child.
        return 0;
    }

    public void RemoveAllInventoryList()
    {
        for (var n = 0; n < transform.childCount; ++n)
            NGUITools.DestroyImmediate(transform.GetChild(n).gameObject);

        // The grid is taken from this same object, so DestroyChildren and DetachChildren act on
        // the same children as the loop above.
        var grid = GetComponent<UIGrid>();

        NGUITools.DestroyChildren(grid.transform);

        grid.transform.DetachChildren();
    }

    public int GetInventoryCount()
    {
        // Counts every child of this transform, not only the car rows.
        return transform.childCount;
    }

    /// <summary>
    /// Applies the row discount and then the account-wide car rate. For 10000 at 20 with a rate of
    /// 0.9: 10000 × 80 / 100 × 0.9 = 7200. The work is done in double, and the cast truncates the
    /// result.
    /// </summary>
    private long OffCost(long nPrice, int nDiscount)
    {
        var fDiscountRate = DataManager.Instance.GetAccount().GetCarOffRate();

        var nDiscountMinus = 100 - nDiscount;

        var fTempPrice = nPrice * (double) nDiscountMinus;

        fTempPrice = fTempPrice / 100.0 * fDiscountRate;

        var nNewCost = (long) fTempPrice;

        return nNewCost;
    }

    /// <summary>
    /// Formats with thousands separators and switches to a shorter unit once a threshold is passed.
    /// Above 10^6 it shows thousands with "K", above 10^9 millions with "M", above 10^12 units of
    /// 10^9 with "B", and above 10^15 units of 10^12 with "AA". Integer division truncates, so
    /// 2,345,678 becomes "2,345K", while exactly 1,000,000 is not above the threshold and stays
    /// "1,000,000".
    /// </summary>
    private string GetThousandCommaText(long nNumber)
    {
        long nCost = 0;
        var strText = string.Empty;

        // Needed because the "#,###" pattern prints nothing for zero.
        if (nNumber == 0)
            return "0";

        if (nNumber > 1000000000000000)
        {
            nCost = nNumber / 1000000000000;

            strText = string.Format("{0:#,###}", nCost) + "AA";
        }
        else if (nNumber > 1000000000000)
        {
            nCost = nNumber / 1000000000;

            strText = string.Format("{0:#,###}", nCost) + "B";
        }
        else if (nNumber > 1000000000)
        {
            nCost = nNumber / 1000000;

            strText = string.Format("{0:#,###}", nCost) + "M";
        }
        else if (nNumber > 1000000)
        {
            nCost = nNumber / 1000;

            strText = string.Format("{0:#,###}", nCost) + "K";
        }
        else
        {
            strText = string.Format("{0:#,###}", nNumber);
        }

        return strText;
    }
}
