/*
 * Holds the game's shared state in one lazily created instance: the device identifier, the text,
 * car, item and quest tables, the player account, save data, camera mode, rank list and a
 * per-level experience cap table. Other classes reach it through Instance and read or replace its
 * parts through getters and setters, so whatever object a setter stores is what every later caller
 * sees. It also turns large amounts into short banded strings for display.
 */
using UnityEngine;

public class DataManager 
{
    /// <summary>
    /// Assigned only by the Instance getter; the constructor reads it but does not set it.
    /// </summary>
    static private DataManager		s_Instance = null;

    private string				    m_strdeviceUniqueIdentifier;

    private TextData                m_TextData = new TextData();

    private CarData                 m_CarData = new CarData();

    private ItemData                m_ItemData = new ItemData();

    private QuestData               m_QuestData = new QuestData();

    private Account                 m_Account = new Account();

    private SaveData                m_SaveData = new SaveData();

    public Resolution               m_Resolution = new Resolution();

    public Camera_MODE              m_eCameraMode;

    /// <summary>
    /// Experience cap per level, indexed by level minus one, so it covers levels 1 to 34.
    /// </summary>
    private long[]                  m_nMaxExp = new long[34];

    public int                      m_nGameState;

    public int                      m_nRankLength;

    public bool                     m_bFreeCarRecover;

    /// <summary>
    /// Filled by the rank reply handling in PHP; only the first m_nRankLength entries hold current
    /// data.
    /// </summary>
    public RankListInfo[]           m_RankList = new RankListInfo[50];
    public DataManager()
    {
        // 중복 생성 방지
        if (s_Instance != null)
        {
            // When an instance already exists the constructor returns before InitMaxExp, so that
            // extra object keeps an all-zero cap table.
            Debug.LogError("Cannot have two instances of singleton. Self destuction in 3...");
            return;
        }
        InitMaxExp();
    }

    ~DataManager()
    {
        // 종료시 파괴. 필요시 없을수도
        s_Instance = null;
    }

    void OnApplicationQuit()
    {
        // 프로그램 종료시 파괴. 쓸지는 모르겠다.
        s_Instance = null;
    }

    static public DataManager Instance
    {
        // Instance 함수
        get
        {
            // The first access builds the instance and later accesses return that same object.
            if (s_Instance == null)
            {
                s_Instance = new DataManager();
            }
            return s_Instance;
        }
    }

    public void SetIdentifier(string strIdentifier)
    {
        m_strdeviceUniqueIdentifier = strIdentifier;
    }

    public string GetIdentifier()
    {
        return m_strdeviceUniqueIdentifier;
    }

    public void InitMaxExp()
    {
        // Caps double from level to level starting at 8 for level 1, except that level 10 (1 <<
        // 13) is four times level 9 (1 << 11).
        m_nMaxExp[0] = (1 << 3);
        m_nMaxExp[1] = (1 << 4);
        m_nMaxExp[2] = (1 << 5);
        m_nMaxExp[3] = (1 << 6);
        m_nMaxExp[4] = (1 << 7);
        m_nMaxExp[5] = (1 << 8);
        m_nMaxExp[6] = (1 << 9);
        m_nMaxExp[7] = (1 << 10);
        m_nMaxExp[8] = (1 << 11);

        m_nMaxExp[9] = (1 << 13);
        m_nMaxExp[10] = (1 << 14);
        m_nMaxExp[11] = (1 << 15);
        m_nMaxExp[12] = (1 << 16);
        m_nMaxExp[13] = (1 << 17);
        m_nMaxExp[14] = (1 << 18);
        m_nMaxExp[15] = (1 << 19);
        m_nMaxExp[16] = (1 << 20);
        m_nMaxExp[17] = (1 << 21);
        m_nMaxExp[18] = (1 << 22);
        // Levels 20 and 21 step up between level 19's (1 << 22) and level 22's (1 << 23).
        m_nMaxExp[19] = (5 << 20);
        m_nMaxExp[20] = (6 << 20);
        m_nMaxExp[21] = (1 << 23);
        m_nMaxExp[22] = (1 << 24);
        m_nMaxExp[23] = (1 << 25);
        m_nMaxExp[24] = (1 << 26);
        m_nMaxExp[25] = (1 << 27);
        m_nMaxExp[26] = (1 << 28);
        m_nMaxExp[27] = (1 << 29);
        m_nMaxExp[28] = (1 << 30);
        // From here the shift is done on a long, because an int shift by 31 or more wraps: 1 << 32
        // on an int gives 1.
        m_nMaxExp[29] = (long)(1) << 31;
        m_nMaxExp[30] = (long)(1) << 32;
        m_nMaxExp[31] = (long)(1) << 33;
        m_nMaxExp[32] = (long)(1) << 34;
        m_nMaxExp[33] = (long)(1) << 35;
    }
    public long GetMaxExp(int nLevel)
    {
        // Level 1 reads index 0 (8); a level below 1 or above 34 throws IndexOutOfRangeException.
        return m_nMaxExp[nLevel - 1];
    }
    public TextData GetTextData()
    {
        return m_TextData;
    }

    public CarData GetCarData()
    {
        return m_CarData;
    }

    public ItemData GetItemData()
    {
        return m_ItemData;
    }

    public QuestData GetQuestData()
    {
        return m_QuestData;
    }

    public Account GetAccount()
    {
        return m_Account;
    }

    public void SetAccount(Account pAccount)
    {
        // Replaces the account that every later GetAccount caller sees.
        m_Account = pAccount;
    }
    public SaveData GetSaveData()
    {
        return m_SaveData;
    }

    public void SetLoadData(SaveData save)
    {
        m_SaveData = save;
    }
    public string GetThousandCommaText(long nNumber)
    {
        long leftover = 0;
        string str = string.Empty;



        // Zero is handled here because the "#,###" pattern prints nothing for 0.
        if (nNumber == 0)
        {
            return "0";
        }
        // Each band divides so at least four digits stay before the suffix: 2,500,000 is over
        // 1,000,000 and becomes 2500, "2,500K"; 3,000,000,000 gives "3,000M". A value equal to a
        // threshold falls into the lower band, so 1,000,000 prints "1,000,000".
        if (nNumber > (long)(1000000000) * (long)(1000000))
        {
            leftover = nNumber / ((long)(1000000000) * (long)(1000));
            str = string.Format("{0:#,###}", leftover) + "AA";
        }
        else if (nNumber > (long)(1000000000) * (long)(1000))
        {
            leftover = nNumber / ((long)(1000000000));
            str = string.Format("{0:#,###}", leftover) + "B";
        }
        else if (nNumber > (long)(1000000000))
        {
            leftover = nNumber / ((long)(1000000));
            str = string.Format("{0:#,###}", leftover) + "M";
        }
        else if (nNumber > (long)(1000000))
        {
            leftover = nNumber / ((long)(1000));
            str = string.Format("{0:#,###}", leftover) + "K";
        }
        else
            str = string.Format("{0:#,###}", nNumber);




        return str;
    }
}
