/*
 * Keeps the player's progress in a lazily created singleton and persists it as one fixed 29-byte
 * record through DataManager. The constructor loads and parses that record, falling back to
 * defaults and writing them back when its length is wrong. Most setters change a field and call
 * Flush, which rebuilds the full record, so every write stores all fields together. The ad setting
 * lives apart in PlayerPrefs, while StageMode and the last play date are held only in memory.
 */
using System;
using System.Text;
using UnityEngine;

// Summary: Manage user records including progress, levels, stage, etc.
public class UserManager
{
    //记录名称
    private const string RECORD_NAME = "UserRecord";
    
    //记录长度
    private const int RECORD_LEN = 29;
    
    //记录的名字长度
    private const int NAME_LEN = 10;
	
	/// <summary>
	/// Stored in PlayerPrefs as 0 or 1, outside the byte record, so ResetRecords leaves it
	/// unchanged.
	/// </summary>
	private const string AD_DISABLE_RECORD = "AdDisableRecord";
    
    //单点对象
    private static UserManager _instance;
    //记录亚关卡 - 3 for boss, 1 ~ 2 for normal, >= 4 freedom.
    private int _subStage;
    
    //当前的用户名
    private string _name;
    
    //记录大关卡
    private int _stage;
    
    //记录击杀的怪物数量
    private int _killEnemy;
    
    //记录总共击杀的钻石数量
    private int _diamonds;
    
    //记录玩家是否获得时间补偿标志（2分钟）
    private bool _plus2Min;
    
    //记录玩家是否获得时间补偿标志（5分钟）
    private bool _plus5Min;
    
    //统计玩家是否被提示为评分
    private bool _notifiedForReview;
    
    //统计玩家最后游戏日期（yyyy/MM/dd）
    private string _lastPlayDate;
    
    //记录当前的游戏模式 1:普通 2:困难 3:地狱 10：教程
    private int _stageMode = 1;

    // Constructor.
    private UserManager()
    {
        this.Init();
    }

    //获取或设置当前的游戏模式 1:普通 2:困难 3:地狱 10：教程
    public int StageMode
    {
        get { return this._stageMode; }
        set { this._stageMode = value; }
    }

    //是否关闭广告
    public bool AdDisabled
    {
        get {
            // Any stored value other than 1, including the default 0 when the key is missing,
            // reads as false.
            int result = PlayerPrefs.GetInt(AD_DISABLE_RECORD, 0);
            if(result == 1){
                return true;
            }else{
                return false;
            }
        }
        set { 
            if(value){
                PlayerPrefs.SetInt(AD_DISABLE_RECORD, 1);
            }else{
                PlayerPrefs.SetInt(AD_DISABLE_RECORD, 0);    
            }
            
            // Saved at once, unlike the byte record, which is written only by Flush.
            PlayerPrefs.Save();
        }
    }

    // Return the instance for user manager
    public static UserManager GetInstance()
    {
        if (UserManager._instance == null)
        {
            UserManager._instance = new UserManager();
        }

        return UserManager._instance;
    }

    /// <summary>
    /// Resets the records.
    /// </summary>
    public void ResetRecords()
    {
        // Resets fields in memory only; the defaults reach storage at the next Flush, which any
        // persisting setter triggers.
        this.InitDefault();
    }

    // Init default values for settings
    private void InitDefault()
    {
        this._subStage = 1;
        this._name = "HIGH SCORE";
        this._stage = 1;
        this._killEnemy = 200;
        this._diamonds = 1000;
        this._plus2Min = false;
        this._plus5Min = false;
        this._notifiedForReview = false;
    }

    // Init user data.
    private void Init()
    {
        // Load from a file.
        ParseRecord(DataManager.loadRecord(RECORD_NAME));
    }

    // Parse bytes data from a file
    private void ParseRecord(byte[] data)
    {
        // Any length other than RECORD_LEN, including an empty record, is replaced by defaults
        // that are written straight back.
        if (data.Length == 0 || data.Length != RECORD_LEN)
        {
            Debug.Log("User data parse record failed.");
            // Init default values.
            this.InitDefault();

            // Write data.
            this.Flush();
        }
        else
        {
            Debug.Log("User data parse record succeed.");
            // Parse real data.
            this._name = Encoding.Default.GetString(data, 0, NAME_LEN);
            // Ints are read with BitConverter in the platform's byte order, matching how Flush
            // writes them.
            this._subStage = BitConverter.ToInt32(data, NAME_LEN);
            this._stage = BitConverter.ToInt32(data, NAME_LEN + 4);
            this._killEnemy = BitConverter.ToInt32(data, NAME_LEN + 8);
            this._diamonds = BitConverter.ToInt32(data, NAME_LEN + 12);
            this._plus2Min = BitConverter.ToBoolean(data, NAME_LEN + 16);
            this._plus5Min = BitConverter.ToBoolean(data, NAME_LEN + 17);
            this._notifiedForReview = BitConverter.ToBoolean(data, NAME_LEN + 18);
        }
    }
    
    //刷新记录文件
    public void Flush()
    {
        // Layout: 10 name bytes, four 4-byte ints at offsets 10, 14, 18 and 22, and three 1-byte
        // bools at 26, 27 and 28, giving 10 + 16 + 3 = 29.
        byte[] data = new byte[RECORD_LEN];
        // Copies as many bytes as the name has characters; names of at most NAME_LEN characters in
        // a one-byte-per-character encoding fit the 10-byte field, and shorter names leave
        // trailing zero bytes.
        BufferTool.CopyMemory(data, 0, Encoding.Default.GetBytes(this._name), 0, this._name.Length);
        BufferTool.CopyMemory(data, NAME_LEN, BitConverter.GetBytes(this._subStage), 0, 4);
        BufferTool.CopyMemory(data, NAME_LEN + 4, BitConverter.GetBytes(this._stage), 0, 4);
        BufferTool.CopyMemory(data, NAME_LEN + 8, BitConverter.GetBytes(this._killEnemy), 0, 4);
        BufferTool.CopyMemory(data, NAME_LEN + 12, BitConverter.GetBytes(this._diamonds), 0, 4);
        BufferTool.CopyMemory(data, NAME_LEN + 16, BitConverter.GetBytes(this._plus2Min), 0, 1);
        BufferTool.CopyMemory(data, NAME_LEN + 17, BitConverter.GetBytes(this._plus5Min), 0, 1);
        BufferTool.CopyMemory(data, NAME_LEN + 18, BitConverter.GetBytes(this._notifiedForReview), 0, 1);
        // Save to file.
        DataManager.saveRecord(RECORD_NAME, data);
    }
    
    //设置用户名
    public void SetUserName(string name)
    {
        if (name.Equals(string.Empty))
        {
            this._name = "HIGH SCORE";
        }

        // Use fixed length name.
        if (name.Length > NAME_LEN)
        {
            // Longer names are cut to NAME_LEN characters to fit the fixed name field, so
            // "PLAYERNAME12" is kept as "PLAYERNAME".
            this._name = name.Substring(0, NAME_LEN);
        }
        else
        {
            this._name = name;
        }
        
        this.Flush();
    }
    
    //获取当前用户名
    public string GetUserName()
    {
        // A null or empty name falls back to the default label.
        if (this._name == null)
        {
            return "HIGH SCORE";
        }

        if (this._name.Equals(string.Empty))
        {
            return "HIGH SCORE";
        }

        if (this._name.Length <= 0)
        {
            return "HIGH SCORE";
        }

        return this._name;
    }

    //正在记录的亚关卡记录属性
    public int SubStage
    {
        get { return this._subStage; }
        set {
            this._subStage = value;
            Debug.Log ("UserManager  set sub stage=" + this._subStage);
            this.Flush();
        }
    }
    
    //总共的关卡数
    public int RealStage
    {
        // Three sub-stages per stage: stage 2, sub-stage 3 gives (2 - 1) * 3 + 3 = 6.
        get {return (this._stage - 1) * 3 + this.SubStage;}
    }

    //正在记录的大关卡属性
    public int Stage
    {
        get { return this._stage; }
        set { this._stage = value; this.Flush(); }
    }

    //击杀怪物数量加 1
    public void killedOneEnemy()
    {
        this._killEnemy++;
        this.Flush();
    }

    //单独获取或设置击杀怪物的数量
    public int KillEnemy
    {
        get { return this._killEnemy; }
        set { this._killEnemy = value;this.Flush(); }
    }

    //记录金钱的增减值
    public void AddDiamonds(int v)
    {
        this._diamonds += v;
        this.Flush();

        // Each diamond change also refreshes the main view's upgrade warning, so MainView must
        // have an instance by then.
        MainView.GetInstance().UpdateUpgradeWarning();
    }

    //记录金钱的增减值
    public void UseDiamonds(int v)
    {
        this._diamonds -= v;
        // Spending more than is held floors the balance at 0 instead of going negative.
        if (this._diamonds < 0)
        {
            this._diamonds = 0;
        }
        this.Flush();

        MainView.GetInstance().UpdateUpgradeWarning();
    }

    //单独获取或设置金钱的总数
    public int Diamonds
    {
        get { return this._diamonds; }
        set
        {
            this._diamonds = value;
            if (this._diamonds < 0)
            {
                this._diamonds = 0;
            }
            this.Flush();

            MainView.GetInstance().UpdateUpgradeWarning();
        }
    }
    
    public bool Plus2Min
    {
        get {return this._plus2Min;}
        set {
            this._plus2Min = value;
            this.Flush();    
        }
    }
    
    public bool Plus5Min
    {
        get {return this._plus5Min;}
        set {
            this._plus5Min = value;
            this.Flush();    
        }
    }
    
    public bool NotifiedForReview
    {
        get {return this._notifiedForReview;}
        set {
            // Unlike the other setters this one does not Flush; the flag reaches storage only with
            // the next Flush from another setter.
            this._notifiedForReview = value;
        }
    }
}
