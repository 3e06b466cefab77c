/*
 * Drives the in-race HUD by polling static race state every frame. Update first turns the
 * on-screen turn buttons and the A/D keys into RaceInputInfo flags, then copies gold, score,
 * speed, gas-station count, distance and gas into the labels and sliders, and then handles running
 * out of gas. Awake prepares the helpers and hooks the jump button's press event. Start opens the
 * ready panel and applies the saved camera. The static instance points at this panel only while it
 * is enabled.
 */
using UnityEngine;

/// <summary>
/// 显示赛车状态，加速度金币，油量，摄像头角度.
/// </summary>
public class PanelInGame : MonoBehaviour {
    public static PanelInGame instance;
    public UIButton leftButton;
    public UIButton rightButton;
    public UIButton jumpButton;
    public UIButton pauseButton;
    public UILabel goldLabel;
    public UILabel scoreLabel;
    public UILabel speedLabel;
    public UILabel cameraLabel;
    public UILabel debugLabel;
    public UILabel gasStationNumber;
    public UISlider nextGasStationSlider;
    public UISlider carSlider;
    public UISlider currentGasSlider;

    public PanelReady panelReady;

    private float speedTemp;
    private int gasStationNumTemp;
    private int goldNumTemp;

    /// <summary>
    /// The helpers are set up before instance is published, so other code that reaches the panel
    /// through instance finds DataManager ready.
    /// </summary>
    void Awake() {
        OSHelper.init();
        DataManager.init();
        instance = this;

        UIEventListener.Get(jumpButton.gameObject).onPress = JumpClick;
    }

    void Start() {
        // Clones the PanelReady prefab and parents the copy under this panel. Its local position
        // and scale are then reset so it sits centred at normal size inside the HUD.
        PanelReady gameStart = (Instantiate(panelReady.gameObject) as GameObject).GetComponent<PanelReady>();
        gameStart.gameObject.transform.parent = gameObject.transform;
        gameStart.gameObject.transform.localPosition = Vector3.zero;
        gameStart.gameObject.transform.localScale = Vector3.one;
        gameStart.gameObject.SetActive(true);
        UserData userData = DataManager.getUserData();
        // The saved camera type is applied on entry so the view and the label match the user data
        // from the first frame.
        NormalRaceInfo.ChangeCamera(userData.cameraType);
        cameraLabel.text = userData.cameraType.ToString();
    }


    void Update() {
        ProcessTrunButton();
        RefreshUI();
        RefreshGasNoEnough();
    }

    /// <summary>
    /// Hide triggers this; Show sets instance again through OnEnable, as Awake runs only once.
    /// </summary>
    void OnDisable() {
        instance = null;
    }

    void OnEnable() {
        instance = this;
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void Show() {
        gameObject.SetActive(true);
    }

    private void RefreshDebugUI() {
        debugLabel.text = StringHelper.DefaultBlank(NormalRaceInfo.debugText, string.Empty);
    }

    private void RefreshUI() {
        // The caches start at 0, so gold, speed and station labels are only rewritten when the
        // value changes; score is rewritten every frame.
        if (goldNumTemp != NormalRaceInfo.getGoldNumber) {
            goldNumTemp = NormalRaceInfo.getGoldNumber;
            goldLabel.text = goldNumTemp.ToString ();
        }
        scoreLabel.text = NormalRaceInfo.currentScore.ToString();
        if (speedTemp != NormalRaceInfo.currentSpeed) {
            speedTemp = NormalRaceInfo.currentSpeed;
            speedLabel.text = speedTemp.ToString();
        }

        if (gasStationNumTemp != NormalRaceInfo.gasStationNumber) {
            gasStationNumTemp = NormalRaceInfo.gasStationNumber;
            gasStationNumber.text = gasStationNumTemp.ToString ();
        }
        // Both sliders take the same distance value.
        nextGasStationSlider.value = NormalRaceInfo.nextGasStationDistance;
        carSlider.value = NormalRaceInfo.nextGasStationDistance;
        currentGasSlider.value = NormalRaceInfo.currentGas;
    }

    private void RefreshGasNoEnough() {
        // When the racer can refill, 0.4 gas is added and the method returns. This skips the
        // prompt and the pause-button update for that frame.
        if (NormalRaceInfo.currentGas <= 0 && RacerPlayerInfo.AddGasByRacer()) {
            RacerPlayerInfo.racerAddGas = true;
            NormalRaceInfo.AddGasInRacer(0.4f);
            return;
        } else if (NormalRaceInfo.currentGas <= 0 && 
                   !NormalRaceInfo.isShowAddGas && NormalRaceInfo.currentSpeed <= 0) {
            if (NormalRaceInfo.isUsedDieRelay) {
                InGamePanels.instance.ShowEndGame();
                return;
            }
            // The count must exceed 2 to end the game: at 3 it ends, while 0 to 2 still offer gas.
            if (NormalRaceInfo.addGasTimes > 2) {
                InGamePanels.instance.ShowEndGame();
            } else {
                InGamePanels.instance.panelAddGas.Show();
                NormalRaceInfo.isShowAddGas = true;
            }
        }

        // The prompt closes as soon as gas is back above 0, from whatever source.
        if (NormalRaceInfo.currentGas > 0 && NormalRaceInfo.isShowAddGas) {
            InGamePanels.instance.panelAddGas.Hide();
            NormalRaceInfo.isShowAddGas = false;
        }

        // Pause is locked while out of gas. The state checks stop SetState from being called again
        // every frame.
        if (NormalRaceInfo.currentGas <= 0 && 
            pauseButton.state != UIButtonColor.State.Disabled) {
            pauseButton.SetState(UIButtonColor.State.Disabled, true);
        } else if (NormalRaceInfo.currentGas > 0 && pauseButton.state != UIButtonColor.State.Normal) {
            pauseButton.SetState(UIButtonColor.State.Normal, true);
        }
    }

    public void ChangeCamera() {
        // Cycles A to B to C and back to A. Any other type is left as is but still applied and
        // shown.
        if (DataManager.getUserData().cameraType == CameraType.A) {
            DataManager.getUserData().cameraType = CameraType.B;
        } else if (DataManager.getUserData().cameraType == CameraType.B) {
            DataManager.getUserData().cameraType = CameraType.C;
        } else if (DataManager.getUserData().cameraType == CameraType.C) {
            DataManager.getUserData().cameraType = CameraType.A;
        }
        NormalRaceInfo.ChangeCamera(DataManager.getUserData().cameraType);
        RaceDebug.Log("Change camera to:" + DataManager.getUserData().cameraType.ToString());
        cameraLabel.text = DataManager.getUserData().cameraType.ToString ();
    }

    private void ProcessTrunButton() {
        // After the game ends, fixed turn flags are written and button and key input is ignored.
        if (NormalRaceInfo.isEndGame) {
            RaceInputInfo.turnLeftPressed = false;
            RaceInputInfo.turnRightPressed = true;
            return;
        }
        // 转弯按钮
        if (leftButton.state == UIButtonColor.State.Pressed || Input.GetKey(KeyCode.A)) {
            RaceInputInfo.turnLeftPressed = true;
        } else {
            RaceInputInfo.turnLeftPressed = false;
        }

        if (rightButton.state == UIButtonColor.State.Pressed || Input.GetKey(KeyCode.D)) {
            RaceInputInfo.turnRightPressed = true;
        } else {
            RaceInputInfo.turnRightPressed = false;
        }

        // Space sets jumpClicked, but this class never clears it.
        if (Input.GetKeyDown(KeyCode.Space)) {
            RaceInputInfo.jumpClicked = true;
        }
    }

    private void JumpClick(GameObject go, bool state) {
        // onPress fires with true on press and false on release. Only the press sets the jump
        // flag.
        if (state) {
            RaceDebug.Log("Jump Click " + state);
            RaceInputInfo.jumpClicked = true;
        }
    }

}
