/*
 * Fuel for the run: the tank starts full in Start, Update drains oilExpend per second scaled by
 * frame time, and AddOil refills up to oilGross. With 100 units and 3 per second, a full tank
 * lasts about 33 s. CurOilGross is the fraction fed to the HUD slider; at zero or below, the game
 * status becomes NoGas.
 */
using UnityEngine;

public class GasManager : MonoBehaviour
{
    public static GasManager instance;


    /// <summary>
    /// 两个加油站之间距离
    /// </summary>
    public static float GAS_STATION_DISTANCE = 3000f;


    private float curDistance;

    public int gasStationNumber = 0;

    [HideInInspector]
    [Range(0, 1)]
    private float curOil = 0;
    
    private GUIManager guiManager;
    private GameManager gameManager;
    private CarUserControl carUserControl;

    [SerializeField]
    public float oilGross = 100;//总油量
    [SerializeField]
    public float oilExpend = 3;//每秒消耗量

    public float CurOilGross
    {
        get
        {
            return curOil / oilGross;
        }
    }

    public void AddOil(float gross)
    {
        curOil += gross;
        if (curOil > oilGross)
        {
            curOil = oilGross;
        }
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        guiManager = GUIManager.instance;
        gameManager = GameManager.instance;
        carUserControl = CarUserControl.instance;
        curOil = oilGross;
    }

    void Update()
    {
        if (curOil > 0)
        {
            // The last frame can overshoot below zero; the fraction check below still catches it.
            curOil -= oilExpend * Time.deltaTime;
        }
        if (CurOilGross <= 0)
        {
            gameManager.gameStatus = GameStatus.NoGas;
        }else{
            guiManager.carOilSlide.value = CurOilGross;
        }


    }

    void FixedUpdate()
    {
    }
}
