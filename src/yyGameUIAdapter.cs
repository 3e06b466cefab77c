/*
 * Connects the race UI events in NormalRaceInfo to the game: pausing, continuing and ending set
 * the time scale and audio listener, and other events forward to the player vehicle, the buff
 * manager and the audio manager. Handlers are subscribed in OnEnable and removed in OnDisable, so
 * they only fire while this component is enabled. The countdown schedules the camera shake,
 * acceleration start and background sound at fixed delays. Update maps keys P, C, G and X to
 * pause, continue, skip gas station and adding a Magnet power-up.
 */
using UnityEngine;

public class yyGameUIAdapter : MonoBehaviour 
{
	public GameObject soundCountDownRef;
	public GameObject soundBgRef;
	private int thrillingTimes = 0;

	// Use this for initialization
	void Awake()
	{
		// Both info classes are initialised in Awake, before OnEnable subscribes to their events.
		RacerPlayerInfo.Init();
		NormalRaceInfo.Init();
	}

	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.P))
		{
			NormalRaceInfo.PauseGame();
		}

		if(Input.GetKeyDown(KeyCode.C))
		{
			NormalRaceInfo.ContinueGame();
		}

		if(Input.GetKeyDown(KeyCode.T))
		{
		}

		if(Input.GetKeyDown(KeyCode.G))
		{
			NormalRaceInfo.SkipGasStation();
		}

		if(Input.GetKeyDown(KeyCode.X))
		{
			NormalRaceInfo.AddPowerUp(PowerType.Magnet);
		}
	}

	private void OnNeedStartGame()
	{

	}

	private void OnNeedPauseGame()
	{
		// Zero time scale freezes scaled time; pausing and muting the listener silences audio too.
		Time.timeScale = 0;
		AudioListener.pause = true;
		AudioListener.volume = 0f;
	}

	private void OnNeedContinueGame()
	{
		Time.timeScale = 1;
		AudioListener.pause = false;
		AudioListener.volume = 1f;
	}

	private void OnNeedAddGas(float rate)
	{
		if(yyPlayerVehicle.instance)
		{
			yyPlayerVehicle.instance.ProcessAddOilByRate(rate);
		}
	}
 
	private void OnNeedRestartGame()
	{
		Time.timeScale = 1;
		AudioListener.pause = false;
		AudioListener.volume = 1f;
	}

	private void OnNeedEndGame()
	{
		// Stops scaled time without muting audio, unlike pause.
		Time.timeScale = 0;
	}

	private void OnNeedReturnHall()
	{
		Time.timeScale = 1;
		AudioListener.pause = false;
		AudioListener.volume = 1f;
	}

	private void OnStartCountDown()
	{
        if(soundCountDownRef != null)
        {
            soundCountDownRef.SetActive(true);
        }

        // These run 2, 3 and 4 seconds after the countdown starts: the camera shake, then
        // acceleration, then background sound, regardless of the order of these calls.
        Invoke("PlaySpeedupCam", 2);
        Invoke("TimelineAskNo2", 4);
        Invoke("BeginAccel", 3);
    }

	private void PlaySpeedupCam()
	{
		if(yyRaceCameraEffect.instance)
		{
			yyRaceCameraEffect.instance.PlayCamShake(true, yyRaceCameraEffect.AnimName_Speedup_Start, 0.4f);
		}
	}

	private void TimelineAskNo2()
	{
		if(soundBgRef != null)
		{
			soundBgRef.SetActive(true);
		}
	}

	private void BeginAccel()
	{
		if(yyPlayerVehicle.instance)
		{
			yyPlayerVehicle.instance.OnGameStarted();
		}
	}

	private bool UseToMaxSpeed()
	{
		if(yyPlayerVehicle.instance)
		{
			return yyPlayerVehicle.instance.UseToMaxSpeed();
		}

		return false;
	}

	// 使用大喷
	private void UseBigBoost()
	{
		if(yyBuffManager.instance)
		{
			// Starts a big-boost buff whose duration comes from the player info; the two trailing
			// arguments are passed as 0 and BC_Buff.
			yyBuffManager.instance.AddBufferByType(EBuffType.BT_InBIgBoostState, RacerPlayerInfo.GetStartBigBoostTime(), 0, EBuffClass.BC_Buff);
		}
	}

	void OnNeedDieRelay()
	{
		if(yyPlayerVehicle.instance)
		{
			yyPlayerVehicle.instance.DieRelay();
		}
	}

	void OnNeedAddGasInStation(float rate)
	{
		if(yyPlayerVehicle.instance)
		{
			yyPlayerVehicle.instance.ProcessAddOilByRate(rate);

			// 音效：加油的时候，打开加油盖的声音。
            yyAudioManager.PlayVoice(EVoiceType.EVT_ADDOIL, 1);
		}
	}

	void OnEnable()
	{
		NormalRaceInfo.NeedStartGame += OnNeedStartGame;
		NormalRaceInfo.NeedPauseGame += OnNeedPauseGame;
		NormalRaceInfo.NeedContinueGame += OnNeedContinueGame;
		NormalRaceInfo.NeedAddGas += OnNeedAddGas;
		NormalRaceInfo.NeedRestartGame += OnNeedRestartGame;
		NormalRaceInfo.NeedEndGame += OnNeedEndGame;
		NormalRaceInfo.NeedReturnHall += OnNeedReturnHall;
		NormalRaceInfo.OnStartCountDown += OnStartCountDown;
		// Assigned rather than added, so this replaces any other handler, and OnDisable clears it
		// to null.
		NormalRaceInfo.AddCarSpeedNotify = this.UseToMaxSpeed;
		NormalRaceInfo.UseBigBoostNotify += UseBigBoost;
		NormalRaceInfo.DieRelayNotify += OnNeedDieRelay;
		NormalRaceInfo.NeedAddGasInStation += OnNeedAddGasInStation;
	}

	void OnDisable()
	{
		NormalRaceInfo.NeedStartGame -= OnNeedStartGame;
		NormalRaceInfo.NeedPauseGame -= OnNeedPauseGame;
		NormalRaceInfo.NeedContinueGame -= OnNeedContinueGame;
		NormalRaceInfo.NeedAddGas -= OnNeedAddGas;
		NormalRaceInfo.NeedRestartGame -= OnNeedRestartGame;
		NormalRaceInfo.NeedEndGame -= OnNeedEndGame;
		NormalRaceInfo.NeedReturnHall -= OnNeedReturnHall;
		NormalRaceInfo.OnStartCountDown -= OnStartCountDown;
		NormalRaceInfo.AddCarSpeedNotify = null;
		NormalRaceInfo.UseBigBoostNotify -= UseBigBoost;
		NormalRaceInfo.DieRelayNotify -= OnNeedDieRelay;
		NormalRaceInfo.NeedAddGasInStation -= OnNeedAddGasInStation;
	}
}
