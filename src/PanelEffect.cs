/*
 * Drives the race HUD: pickup pop-ups that follow the player, floating score and combo texts,
 * grease splats, the start big-boost countdown button and the speed-card button. At race start,
 * SetStartBigBoostState either runs the countdown and then sets up the speed-card button, or sets
 * that button up at once. ShowRandPowerUpTip begins a timed chain of tip pop-ups, each step
 * calling the next through Invoke by method name. Update then re-applies the speed-card button's
 * state every frame from NormalRaceInfo.isMaxSpeed. Effects are spawned as children of this panel
 * from prefabs, and grease splats are destroyed here once their fade ends.
 */
using System;
using UnityEngine;
/// <summary>
/// 比赛道具显示和倒计时显示脚本
/// </summary>
public class PanelEffect : MonoBehaviour
{

    /// <summary>
    /// Set in Awake and OnEnable and cleared in OnDisable, so callers must null-check it.
    /// </summary>
    public static PanelEffect instance;
    public GameObject oilBox;
    public GameObject addStealth;
    public GameObject addMagnet;
    public GameObject addShock;
    public GameObject addBigBoost;
    public GameObject addShield;
    public GameObject addMachineGun;
	public GameObject addGas;//获得加油道具
    public GameObject scoreTextPrefab;//Combo分数出现时预设体
    public GameObject comboEffect;//Combo动画
    public GameObject powerUpTipPrefab;//玩家道具使用提示(获取随机道具)
    public GameObject dieRelayTip;//玩家获得免死的使用提示
    public GameObject bigBoostBtn;
    public UISprite bigBoostSlider;
    public UILabel maxSpeedNum;
    public UIButton maxSpeedBtn;
    /// <summary>
    /// Templates cloned by ShowCollideGrease; when the array is null or empty, collisions only log
    /// a warning.
    /// </summary>
    public UITexture[] greaseTextures;
    /// <summary>
    /// Counts PlayBigBoostAnim ticks and is reset to 0 each time the countdown starts.
    /// </summary>
    private int playCount;//倒计时播放的次数
    /// <summary>
    /// At one tick every 0.02 s, 150 ticks give a countdown of about 3 s after the 0.5 s start
    /// delay.
    /// </summary>
    private int playTimes = 150; //倒计时总时长

    void Awake()
    {
        instance = this;
        // Click handlers are assigned with =, so any handler already set on the same listener is
        // replaced rather than added to.
        InitEventListener();
    }


    // Update is called once per frame
    void Update()
    {
        // This runs every frame, so it overrides button state set elsewhere: Normal below max
        // speed, Disabled at max speed. That includes the Disabled state set right after the
        // button is shown.
        if (!NormalRaceInfo.isMaxSpeed)
        {
            CarSpeedReduce();
        }
        else
        {
            CarSpeedReachMax();
        }
    }

    void OnEnable()
    {
        instance = this;
    }

    void OnDisable()
    {
        instance = null;
    }

    void InitEventListener()
    {
        try
        {
            if (bigBoostBtn)
            {
                UIEventListener.Get(bigBoostBtn).onClick = BigBoostClick;
            }

            if (maxSpeedBtn)
            {
                UIEventListener.Get(maxSpeedBtn.gameObject).onClick = MaxSpeedClick;
            }
        }
        catch (Exception e)
        {
            // Failures while hooking clicks are logged, not thrown, so Awake still completes.
            RaceDebug.LogWarning(e.Message + "\n" + e.StackTrace);
        }
    }

    public void ShowAddOilBox(float gas)
    {
        ActiveAnimation.Play(oilBox.animation, string.Empty, AnimationOrTween.Direction.Forward);
    }

    /// <summary>
    /// 比赛开始的时候是否显示大重力
    /// </summary>
    public void SetStartBigBoostState()
    {
        // With at least one big-boost card, the countdown button is offered first and the
        // speed-card button waits until the countdown ends. Otherwise the speed-card setup is
        // scheduled at once.
        if (RacerPlayerInfo.IsEnough(UserPowerUp.BigBoost))
        {
            if (bigBoostBtn)
            {
                bigBoostBtn.SetActive(true);
                playCount = 0;
                // The first tick comes after 0.5 s, then one every 0.02 s until PlayBigBoostAnim
                // cancels itself.
                InvokeRepeating("PlayBigBoostAnim", 0.5f, 0.02f);
            }

        }
        else
        {
            if (bigBoostBtn)
            {
                bigBoostBtn.SetActive(false);
            }
            Invoke("SetMaxSpeedBtnState", 0f);
        }
    }
    /// <summary>
    /// 开始倒计时
    /// </summary>
    public void PlayBigBoostAnim()
    {
        // Ends when playCount passes playTimes, at playCount 151 (the 152nd tick): the button is
        // hidden and the speed-card button is set up.
        if (playCount > playTimes)
        {
            if (bigBoostBtn)
            {
                bigBoostBtn.SetActive(false);
            }
            CancelInvoke("PlayBigBoostAnim");
            Invoke("SetMaxSpeedBtnState", 0f);
            return;
        }

        //设置倒计时进度条
        if (bigBoostSlider)
        {
            // The fill drains linearly: playCount 0 gives 1, 75 gives 0.5 and 150 gives 0. The
            // 1.0f keeps the division in floating point, because integer division would give 0
            // until the last tick.
            bigBoostSlider.fillAmount = 1 - playCount * 1.0f / playTimes;
        }
        playCount++;
    }
    /// <summary>
    /// 点击重力器道具按钮
    /// </summary>
    /// <param name="go"></param>
    void BigBoostClick(GameObject go)
    {
        // The countdown is not cancelled here; it keeps ticking and still sets up the speed-card
        // button when it ends.
        bigBoostBtn.SetActive(false); //不可见并不可点击
        PowerUpDataManager.SubUserPowerNum(UserPowerUp.BigBoost, 1);  //重力区域道具减少一个
        NormalRaceInfo.StartBigBoost();
    }
    /// <summary>
    /// 设置终极加速道具的状态
    /// </summary>
    void SetMaxSpeedBtnState()
    {
        // When the player holds a card the button is shown Disabled, and Update switches it to
        // Normal on the next frame unless the car is already at max speed. The count label is
        // refreshed in both branches.
        if (PowerUpDataManager.IsEnough(UserPowerUp.SpeedCard))
        {
            if (maxSpeedBtn)
            {
                NGUITools.SetActive(maxSpeedBtn.gameObject, true);
                maxSpeedBtn.SetState(UIButtonColor.State.Disabled, true);
            }
        }
        else
        {
            if (maxSpeedBtn)
            {
                NGUITools.SetActive(maxSpeedBtn.gameObject, false);
            }
        }

        if (maxSpeedNum)
        {
            maxSpeedNum.text = PowerUpDataManager.GetUserPowerNum(UserPowerUp.SpeedCard).ToString();
        }
    }

    void CarSpeedReduce()
    {
        if (maxSpeedBtn)
        {
            maxSpeedBtn.SetState(UIButtonColor.State.Normal, true);
        }
    }
    void CarSpeedReachMax()
    {
        if (maxSpeedBtn)
        {
            maxSpeedBtn.SetState(UIButtonColor.State.Disabled, true);
        }
    }
    void MaxSpeedClick(GameObject go)
    {
        // A card is deducted only when NormalRaceInfo accepts the boost, but the button is
        // refreshed either way, so it hides once the last card is spent.
        bool succss = NormalRaceInfo.UseCarSpeedPowerUp();
        if (succss)
        {
            PowerUpDataManager.SubUserPowerNum(UserPowerUp.SpeedCard, 1);
        }

        SetMaxSpeedBtnState();
    }

    public void ShowPowerType(PowerType pt)
    {
        try
        {
            RaceDebug.Log(string.Format("Show power type:{0}", pt.ToString()));
            GameObject ufo = null;
            // Each listed type activates its pop-up and selects it for the tween below; any other
            // value leaves ufo null and shows nothing.
            switch (pt)
            {
                case PowerType.Magnet:
                    {
                        addMagnet.SetActive(true);
                        ufo = addMagnet;

                    }
                    break;
                case PowerType.BigBoost:
                    {
                        addBigBoost.SetActive(true);
                        ufo = addBigBoost;
                    }
                    break;
                case PowerType.Shield:
                    {
                        addShield.SetActive(true);
                        ufo = addShield;
                    }
                    break;
                case PowerType.Stealth:
                    {
                        addStealth.SetActive(true);
                        ufo = addStealth;
                    }
                    break;
                case PowerType.Shock:
                    {
                        addShock.SetActive(true);
                        ufo = addShock;
                    }
                    break;
                case PowerType.MachineGun:
                    {
					addMachineGun.SetActive (true);
					ufo = addMachineGun;

                    }
                    break;
                default:
                    break;
            }

            if (ufo != null)
            {
                TweenScale ufoScale = ufo.GetComponent<TweenScale>();
                xlUIFollowTarget ufoFollow = ufo.GetComponent<xlUIFollowTarget>();
                // Camera and follow target are set only while still unset, so values assigned in
                // the editor or by an earlier call are kept.
                if (ufoFollow.gameCamera == null)
                {
                    ufoFollow.gameCamera = Camera.main;
                }

                if (ufoFollow.target == null)
                {
                    ufoFollow.target = NormalRaceInfo.playerTransform;
                }

                // Rewinding before playing makes a repeated pickup replay the scale-in from its
                // start.
                ufoScale.ResetToBeginning();
                ufoScale.PlayForward();
            }
        }
        catch (Exception e)
        {
            // A null pop-up field, or a missing TweenScale or xlUIFollowTarget component, ends
            // here as a logged warning.
            RaceDebug.LogWarning("Show power type error! " + e.Message);
        }

    }

    public void ShowDieRelay()
    {
        RaceDebug.Log("ShowDieRelay");
        // Repeats the follow-and-scale steps of ShowPowerType without exception handling: a
        // missing tip object returns quietly, but a missing component throws to the caller.
        if (dieRelayTip == null)
        {
            return;
        }

        dieRelayTip.SetActive(true);
        TweenScale ufoScale = dieRelayTip.GetComponent<TweenScale>();
        xlUIFollowTarget ufoFollow = dieRelayTip.GetComponent<xlUIFollowTarget>();
        if (ufoFollow.gameCamera == null)
        {
            ufoFollow.gameCamera = Camera.main;
        }

        if (ufoFollow.target == null)
        {
            ufoFollow.target = NormalRaceInfo.playerTransform;
        }

        ufoScale.ResetToBeginning();
        ufoScale.PlayForward();
    }

	public void ShowAddGas(){
		RaceDebug.Log("ShowDieRelay");
		// Same pattern as ShowDieRelay, applied to the gas pickup pop-up.
		if (addGas == null)
		{
			return;
		}
		
		addGas.SetActive(true);
		TweenScale ufoScale = addGas.GetComponent<TweenScale>();
		xlUIFollowTarget ufoFollow = addGas.GetComponent<xlUIFollowTarget>();
		if (ufoFollow.gameCamera == null)
		{
			ufoFollow.gameCamera = Camera.main;
		}
		
		if (ufoFollow.target == null)
		{
			ufoFollow.target = NormalRaceInfo.playerTransform;
		}
		
		ufoScale.ResetToBeginning();
		ufoScale.PlayForward();
	}

    public void ShowCollideGrease(float time)
    {
        if (greaseTextures == null || greaseTextures.Length <= 0)
        {
            RaceDebug.LogWarning("Grease texture array is null!");
            return;
        }

        // The integer Range excludes the upper bound, so with 3 textures rand is 0, 1 or 2.
        int rand = UnityEngine.Random.Range(0, greaseTextures.Length);
        UITexture tex = greaseTextures[rand];
        // Each collision adds a new clone, so splats from repeated collisions stack on screen.
        GameObject go = NGUITools.AddChild(gameObject, tex.gameObject);
        go.transform.localScale = Vector3.one * 2;
        go.SetActive(true);
        // Fades the clone's alpha to 0 over the given seconds; GreaseFinished then destroys it.
        TweenAlpha alpha = TweenAlpha.Begin(go, time, 0);
        EventDelegate.Add(alpha.onFinished, GreaseFinished);
    }


    void GreaseFinished()
    {
        // UITweener.current is the tween whose onFinished is firing, so each callback removes only
        // its own splat.
        UnityEngine.Object.Destroy(UITweener.current.gameObject);
    }

    public void PowerUpFinish()
    {

    }


    public void DestoryNpc(Vector3 worldPos, int score)
    {
        try
        {
            GameObject scoreGo = NGUITools.AddChild(gameObject, scoreTextPrefab);
            Vector3 pos = xlNGUITools.WorldPosToScreenPos(worldPos);
            // Jitters the screen position: half the time x shifts by a factor in [-0.5, 1.5] of
            // itself, and y always shifts by a factor in [-8, 5]. For pos (100, 50), x is 100 or
            // lands in [50, 250], and y lands in [-350, 300].
            pos = new Vector3(pos.x + (RandomHelper.RandomBool() ? UnityEngine.Random.Range(-0.5f, 1.5f) * pos.x : 0), pos.y + UnityEngine.Random.Range(-8f, 5) * pos.y, 0);
            scoreGo.transform.localPosition = pos;
            xlHUDText scoreHudText = scoreGo.GetComponent<xlHUDText>();
            scoreHudText.Add(score, Color.white, 0);
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("DestoryNpc show score text error!" + e.Message);
        }

    }

    public void ShowScoreText(int score, Vector3 worldPos)
    {
        try
        {
            GameObject scoreGo = NGUITools.AddChild(gameObject, scoreTextPrefab);
            Vector3 pos = xlNGUITools.WorldPosToScreenPos(worldPos);
            // Placed at the converted point without jitter; the world position is converted twice,
            // once for the log line.
            scoreGo.transform.localPosition = xlNGUITools.WorldPosToScreenPos(worldPos);
            RaceDebug.Log(string.Format("Show Score Text World Position:{0},Screen Position:{1}", worldPos, pos));
            xlHUDText scoreHudText = scoreGo.GetComponent<xlHUDText>();
            scoreHudText.Add(score, Color.white, 0);
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("DestoryNpc show score text error!" + e.Message);
        }

    }

    public void ShowCombo(int times, int score, Vector3 worldPos, Vector3 playerWorldPos)
    {
        try
        {
            // Each combo spawns its own effect instance, which receives both the event position
            // and the player position.
            GameObject comboObj = xlNGUITools.AddChild(gameObject, comboEffect);
            UIComboEffect comboComponent = comboObj.GetComponent<UIComboEffect>();
            comboComponent.ShowCombo(times, score, worldPos, playerWorldPos);
        }
        catch (System.Exception e)
        {
            RaceDebug.LogWarning("Show Combo Effect Error! " + e.Message);
        }
    }

    public void ShowRandPowerUpTip()
    {
        // showTime is the delay before the next tip: 1.8 s when a tip was shown, otherwise 0, so
        // the chain skips missing items without waiting.
        float showTime = 0;
        if (PowerUpDataManager.randomPowerUp != null)
        {
            GameObject tipGo = NGUITools.AddChild(gameObject, powerUpTipPrefab);
            tipGo.transform.localPosition = new Vector3(0, 194, 0);
            UIPowerTipEffect powerEffect = tipGo.GetComponent<UIPowerTipEffect>();
            powerEffect.showText = PowerUpDataManager.randomPowerUp.powerUpInfo.description;
            RaceDebug.Log("ShowRandPowerUpTip:" + powerEffect.showText);
            showTime = 1.8f;
        }
        // Starts the chain ExpCard, ScoreCard, DieRelay, ProtectCard, each step naming the next
        // one by method name.
        Invoke("ShowExpPowerUpTip", showTime);
    }

    public void ShowExpPowerUpTip()
    {
        ShowPowerTip("ShowScorePowerUpTip", UserPowerUp.ExpCard);
    }

    public void ShowScorePowerUpTip()
    {
        ShowPowerTip("ShowReplayPowerUpTip", UserPowerUp.ScoreCard);
    }

    public void ShowReplayPowerUpTip()
    {
        ShowPowerTip("ShowProtectPowerUpTip", UserPowerUp.DieRelay);
    }

    public void ShowProtectPowerUpTip()
    {
        ShowPowerTip(string.Empty, UserPowerUp.ProtectCard);
    }

    /// <summary>
    /// Shows a tip only when the power-up has info and the player holds enough of it, then
    /// schedules methodName after that tip's time; a blank name ends the chain. Renaming any
    /// Show…PowerUpTip method breaks the string links.
    /// </summary>
    void ShowPowerTip(string methodName, UserPowerUp powerType)
    {
        float showTime = 0;
        PowerUpInfo pi = PowerUpDataManager.GetPowerInfo(powerType);
        if (pi != null && PowerUpDataManager.IsEnough(powerType))
        {
            GameObject tipGo = NGUITools.AddChild(gameObject, powerUpTipPrefab);
            tipGo.transform.localPosition = new Vector3(0, 194, 0);
            UIPowerTipEffect powerEffect = tipGo.GetComponent<UIPowerTipEffect>();
            powerEffect.showText = pi.description;
            showTime = 1.8f;
            RaceDebug.Log("ShowPowerTip Type:" + powerType + "," + powerEffect.showText);
        }

        if (StringHelper.IsBlank(methodName))
        {
            return;
        }
        // Invoke resolves the name on this component, so the target must be a method of
        // PanelEffect.
        Invoke(methodName, showTime);
    }

}
