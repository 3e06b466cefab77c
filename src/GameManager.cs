/*
 * Holds global run state: debug flags set in the Inspector, the current GameStatus that other
 * managers read and write, and the gold collected this run. Start spawns a copy of the configured
 * car under carAnimObject at the world origin and sets the status to EnterGame. CoinCollected adds
 * each coin's value and shows the running total on the GUI label.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public bool godMode;//无敌模式
    
    public bool enableAllPowerUps;
    
    public bool showTutorial;//触发第一次游戏说明页面
    
    public bool runInBackground;

    private StaticData staticData;
    private InfiniteObjectGenerator infiniteObjectGenerator;
    private InfiniteObjectManager infiniteObjectManager;
    private GUIManager guiManager;
    private UIAudioManager audioManager;


    //游戏进行状态
    public GameStatus gameStatus;


    [HideInInspector]
    public int goldNumber;

    /// <summary>
    /// 实例化本类
    /// </summary>
    public void Awake()
    {
        instance = this;
    }

    void Start()
    {
        staticData = StaticData.instance;
        infiniteObjectGenerator = InfiniteObjectGenerator.instance;
        infiniteObjectManager = InfiniteObjectManager.instance;
        guiManager = GUIManager.instance;
        audioManager = UIAudioManager.instance;

        GameObject go = (GameObject)Instantiate(staticData.car.gameObject);
        go.transform.parent = staticData.carAnimObject.transform;
        // Set after parenting, so this is the world origin rather than an offset from
        // carAnimObject.
        go.transform.position = new Vector3(0, 0, 0);

        gameStatus = GameStatus.EnterGame;

    }

    void Update()
    {
        procGameStatus();
    }

    void procGameStatus()
    {
    }

    void FixedUpdate()
    {

    }




    //################ StartGame ###################
    public void CoinCollected(CoinObject coinObject)
    {
        // The run total lives here; nothing in this method adds it to the saved user gold.
        goldNumber += coinObject.coinValue;

        guiManager.goldLabel.text = goldNumber.ToString();

    }

    //################ End StartGame ###################

    //################ Hit something ###################
    public void npcCarCollision(NpcCarObject npcCarObject, Vector3 position)
    {
        if(godMode || gameStatus == GameStatus.Play)
        {
            return;
        }
    }
    
    public void SpeedUpCollision(SpeedUpObject speedUpObject)
    {
        
    }

    public void PowerUpCollision(PowerUpObject powerUpObject)
    {
        
    }
}
