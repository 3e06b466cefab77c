/*
 * In-game HUD controller marked Obsolete. Update writes the car speed and the gas-station count to
 * labels every frame. The pause and continue handlers switch Time.timeScale and
 * GameManager.gameStatus together, and ChangeCamera steps the main camera through three preset
 * views. GameManager, CarUserControl and GasManager are cached in Start.
 */
using UnityEngine;

[System.Obsolete("Not use")]
public class GUIManager : MonoBehaviour
{
    public static GUIManager instance;
    
    public UIButton trunLeftButton;
    public UIButton trunRightButton;
    public UIButton pauseButton;
    public UIButton jumpButton;
    public UIButton powerButton;

    public UISlider gasDistanceSlider;

    public UILabel goldLabel;
    public UILabel carSpeedLable;
    public UILabel scoreNumber;
    
    public UILabel gasStationNumLabel;
    
    public GameObject noGasPanel;

    public GameObject matchPanel;

    public UISlider carOilSlide;

    private GameManager gameManager;
    private CarUserControl carUserControl;
    private GasManager gasManager;
	
	void Awake()
    {
        instance = this;
    }

    void Start()
    {
        gameManager = GameManager.instance;
        carUserControl = CarUserControl.instance;
        gasManager = GasManager.instance;
    }

	void Update ()
    {
       carSpeedLable.text = carUserControl.GetCarSpeed(SpeedType.KMH).ToString();
       gasStationNumLabel.text = gasManager.gasStationNumber.ToString();

    }

    void FixedUpdate()
    {
    }

    /// <summary>
    /// Only pauses from Play. A timeScale of 0 makes Time.deltaTime zero, which stops the drains
    /// and timers that scale by it, such as fuel, power-ups and energy fill.
    /// </summary>
    public void PauseClick()
    {
        if (gameManager.gameStatus == GameStatus.Play)
        {
            Time.timeScale = 0;
            gameManager.gameStatus = GameStatus.Pause;
        }
    }

    public void ContinueClick()
    {
        Time.timeScale = 1;
        gameManager.gameStatus = GameStatus.Play;
    }

    /// <summary>
    /// 切换相机位置
    /// </summary>
    public void ChangeCamera()
    {
        // Cycles A→B→C→A; A and B share a position and differ only in pitch. The new type is set
        // on the cached user data without saving it here.
        if (DataManager.getUserData().cameraType == CameraType.A)
        {
            Camera.main.transform.localPosition = new Vector3(0, 10.22828f, -20f);
			Camera.main.transform.localRotation = Quaternion.Euler(15, 0, 0);
			Camera.main.transform.localScale = new Vector3(1,1,1);
            DataManager.getUserData().cameraType = CameraType.B;
        }
        else if (DataManager.getUserData().cameraType == CameraType.B)
        {

            Camera.main.transform.localPosition = new Vector3(0, 10.22828f, -20f);
			Camera.main.transform.localRotation = Quaternion.Euler(13, 0, 0);
			Camera.main.transform.localScale = new Vector3(1,1,1);
            DataManager.getUserData().cameraType = CameraType.C;
        }
        else if (DataManager.getUserData().cameraType == CameraType.C)
        {
            Camera.main.transform.localPosition = new Vector3(0, 15.7f, -20f);
			Camera.main.transform.localRotation = Quaternion.Euler(32, 0, 0);
			Camera.main.transform.localScale = new Vector3(1,1,1);
            DataManager.getUserData().cameraType = CameraType.A;
        }

    }
}
