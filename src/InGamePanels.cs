/*
 * Holds the race scene's panels and dialogs behind a static instance and routes pause, loading,
 * toast, end-of-race and payment requests to them. Android pause and back-key events open the
 * pause panel unless a countdown, the add-gas panel or the end panel is up. At race end the score
 * is uploaded when a network is present, with the loading panel shown during the request. Once the
 * request returns, with or without an error, the end panel replaces the in-game panel; offline
 * they are swapped straight away. The static helpers return quietly when the instance or the
 * target panel is missing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class InGamePanels : MonoBehaviour
{
    public static InGamePanels instance;
    public PanelInGame panelInGame;
    public PanelPause panelPause;
    public PanelEndNormal panelEndNormal;
    public PanelLevelUp panelLevelUp;
    public PanelAddGas panelAddGas;
    public PanelLoad panelLoad;
    public MessageBox messageBox;
    public PayMessageBox payMessageBox;
    public ToastMessage toastMessage;
    void Awake()
    {
        instance = this;
    }
    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps one handler per enabled period;
        // both the app pause and the back key lead to OnPause.
        AndroidMessage.onPause += OnPause;
        AndroidMessage.onBackKeyUp += OnPause;
    }
    void OnDisable()
    {
        // Awake runs only once, so after this object is disabled and re-enabled the instance stays
        // null and the static helpers do nothing.
        instance = null;
        AndroidMessage.onPause -= OnPause;
        AndroidMessage.onBackKeyUp -= OnPause;
    }
    public void OnPause()
    {
        // A live PanelReady means a countdown is running; pausing then would freeze it under
        // another pause panel.
        if (PanelReady.instance != null)
        {
            return;
        }
        if (panelAddGas.IsShow() || panelEndNormal.IsShow())
        {
            return;
        }
        panelPause.ShowPausePanel();
    }
    public static void ShowLoading()
    {
        if (instance == null)
        {
            return;
        }
        if (instance.panelLoad == null)
        {
            return;
        }
        instance.panelLoad.Show();
    }

    public static void CloseLoading()
    {
        if (instance == null)
        {
            return;
        }
        if (instance.panelLoad == null)
        {
            return;
        }
        instance.panelLoad.Hide();
    }

    public void Toast(string content, float delayTime, ToastMessage.FinishNotify onFinish)
    {
        if (toastMessage != null)
        {
            toastMessage.Show(content, delayTime, onFinish);
        }
    }

    public void Toast(string content)
    {
        if (toastMessage != null)
        {
            toastMessage.Show(content);
        }
    }

    /// <summary>
    /// With no format arguments the key is looked up plainly; otherwise the arguments are passed to
    /// the lookup for formatting.
    /// </summary>
    public void ToastKey(string key, params object[] objects)
    {
        if (objects == null || objects.Length <= 0)
        {
            Toast(TextAssetRead.GetStringByKey(key));
        }
        else
        {
            Toast(TextAssetRead.GetStringByKey(key, objects));
        }
    }

    public static void ShowToastKey(string key, params object[] objects)
    {
        if (instance == null)
        {
            return;
        }
        if (instance.toastMessage == null)
        {
            return;
        }
        instance.ToastKey(key, objects);
    }

    public static void ShowToast(string msg)
    {
        if (instance == null)
        {
            return;
        }
        if (instance.toastMessage == null)
        {
            return;
        }
        instance.Toast(msg);
    }
    public void ShowEndGame()
    {
        // The flag makes this run once: it is set before EndGame, so later calls return until
        // something else clears it.
        if (EndNormalInfo.isShowEnd)
        {
            return;
        }
        EndNormalInfo.isShowEnd = true;
        NormalRaceInfo.EndGame();       
        if (OSHelper.HasNetWork())
        {
            StartCoroutine(UploadScore());
        }
        else
        {
            instance.panelInGame.Hide();
            instance.panelEndNormal.Show();
        }
    }
    System.Collections.IEnumerator UploadScore()
    {
        ShowLoading();
        // Each stat string is comma-joined. The power strings tag every value with its slot, so
        // usePowerNums starting {2, 0} gives "0-2,1-0,...". usePowerNums needs at least 12 entries
        // and powerUps at least 6, or the index throws.
        String car = "{0},{1},{2},{3},{4},{5}";
        String driver = "{0},{1}";
        String match = "{0},{1},{2},{3},{4},{5},{6},{7}";
        String power = "0-{0},1-{1},2-{2},3-{3},4-{4},5-{5},6-{6},7-{7},8-{8},9-{9},10-{10},11-{11}";
        String randPower = "0-{0},1-{1},2-{2},3-{3},4-{4},5-{5}";
        CarItem carItem = RacerPlayerInfo.GetUseCar();
        car = String.Format(car, carItem.id, carItem.accelLevel, carItem.maxSpeedLevel
            , carItem.ecoGasLevel, carItem.weightLevel, carItem.level);
        RacerItem racerItem = RacerPlayerInfo.GetUseRacer();
        driver = String.Format(driver, racerItem.id, racerItem.level);
        // Gold and score pass through UserAddition first, so the upload carries those results, not
        // the raw race counts.
        int gold = UserAddition.GoldAdd(NormalRaceInfo.getGoldNumber); 
        match = String.Format(match, NormalRaceInfo.costTime, NormalRaceInfo.thrillingTimes, NormalRaceInfo.maxContinueThriTimes
                                    , NormalRaceInfo.destoryNpcNum, NormalRaceInfo.gasStationNumber, gold
                                    , NormalRaceInfo.jumpNpcTimes, NormalRaceInfo.addGasTimes);
        power = String.Format(power, RacerPlayerInfo.usePowerNums[0], RacerPlayerInfo.usePowerNums[1]
                                    , RacerPlayerInfo.usePowerNums[2], RacerPlayerInfo.usePowerNums[3]
                                    , RacerPlayerInfo.usePowerNums[4], RacerPlayerInfo.usePowerNums[5]
                                    , RacerPlayerInfo.usePowerNums[6], RacerPlayerInfo.usePowerNums[7]
                                    , RacerPlayerInfo.usePowerNums[8], RacerPlayerInfo.usePowerNums[9]
                                    , RacerPlayerInfo.usePowerNums[10], RacerPlayerInfo.usePowerNums[11]);
        randPower = String.Format(randPower, NormalRaceInfo.powerUps[0], NormalRaceInfo.powerUps[1]
                                            , NormalRaceInfo.powerUps[2], NormalRaceInfo.powerUps[3]
                                            , NormalRaceInfo.powerUps[4], NormalRaceInfo.powerUps[5]);
        long score = UserAddition.ScoreAdd(NormalRaceInfo.currentScore);
        // Yielding the WWW suspends the coroutine until the request completes; the loading panel
        // stays up meanwhile.
        WWW www = HttpHelper.WWWPost(URLs.GetUploadScore(), ProtocolParameter.GetUploadScore(score, car, driver, match, power, randPower));
        yield return www;
        // Only a blank error counts as a response; any other error is logged and the flow goes on
        // to close loading and show the end panel.
        if (StringHelper.IsBlank(www.error))
        {
            if (!StringHelper.IsBlank(www.text))
            {
                try
                {
                    // The body is passed through SwapChar with 0 and 1 and then
                    // StringCrypto.getValue before it is read; an exception from either is caught
                    // and logged below.
                    string result = StringCrypto.getValue(StringHelper.SwapChar(www.text, 0, 1));
                    RaceDebug.Log("Upload Score Response:\n" + result);
                    // DefaultBlank guards the StartsWith call. A result starting with "success"
                    // needs nothing more; any other result is itself used as a text key for a
                    // toast.
                    if (StringHelper.DefaultBlank(result).StartsWith("success"))
                    {
                    }
                    else
                    {
                        ShowToastKey(result);
                    }
                }
                catch (Exception e)
                {
                    RaceDebug.LogWarning(String.Format("Parse Upload Score Error:{0}", e.Message));
                }
            }
            else
            {
                RaceDebug.Log("Upload Score Response Is Null!");
            }
        }
        else
        {
            RaceDebug.LogWarning(String.Format("Upload Score:{0}", www.error));
        }
        // Reached on every branch after the request, so loading always closes and the end panel
        // always replaces the in-game panel.
        CloseLoading();
        instance.panelInGame.Hide();
        instance.panelEndNormal.Show();
    }

    /// <summary>
    /// Returns true when DataManager.SubNumber succeeds in taking the amount, and shows nothing. On
    /// failure it returns false. For diamonds it first opens the pay box for the shop item that
    /// GetAdapterDiaItem picks for that amount and attaches the four callbacks; gold and gas
    /// shortfalls show nothing.
    /// </summary>
    public bool IsEnoughAndSubAndShow(int number, AwardType costType
                            , PayMessager.PayNotify paySuccess, PayMessager.PayNotify payCancel
                            , PayMessager.PayNotify payFail, PayMessager.PayNotify payNoservice)
    {
        if (!DataManager.SubNumber(number, costType))
        {
            if (costType == AwardType.Diamond)
            {
                //购买钻石
                ShopItem item = ShopDataManager.GetAdapterDiaItem(number);
                payMessageBox.rmb = item.rmb;
                payMessageBox.obj = item;
                payMessageBox.content = TextAssetRead.GetStringByKey("Shop_Buy_Diamond", item.rmbYuan, item.number);
                payMessageBox.Show();
                payMessageBox.SetPaySuccess(paySuccess);
                payMessageBox.SetPayCancel(payCancel);
                payMessageBox.SetPayFail(payFail);
                payMessageBox.SetPayNoService(payNoservice);
            }
            else if (costType == AwardType.Gold)
            {
            }
            else if (costType == AwardType.Gas)
            {
            }
            return false;
        }
        return true;
    }
}
