/*
 * Relays static race events from NormalRaceInfo to the on-screen effects panel. Handlers are
 * attached in OnEnable and removed in OnDisable as matched pairs, so an event reaches this
 * component only while it is enabled. Each handler forwards its arguments to PanelEffect.instance
 * after a null check, so an event raised while no panel is enabled shows nothing instead of
 * throwing. At race start the adapter also records the race start time.
 */
using UnityEngine;

/// <summary>
/// 玩家游戏中获得和使用的道具提醒
/// </summary>
public class IGEventAdapter : MonoBehaviour
{
    void OnEnable()
    {
        // The events are static, so without the matching removals in OnDisable a disabled or
        // destroyed adapter would stay referenced and keep receiving calls.
        NormalRaceInfo.NeedStartGame += OnStartGame;
        NormalRaceInfo.NeedAddGasInStation += ShowAddOilBox;
        NormalRaceInfo.NotifyCollideGrease += ShowCollideGrease;
        NormalRaceInfo.NotifyAddPowerType += ShowPowerType;
        NormalRaceInfo.NotifiyDestoryNpc += DestoryNpc;
        NormalRaceInfo.NotifyShowScoreText += ShowScoreText;
        NormalRaceInfo.NotifyShowThirllingScore += ShowCombo;
        NormalRaceInfo.DieRelayNotify += ShowDieRelay;
		NormalRaceInfo.NeedAddGasRacer += AddGasRacer;
    }

    void OnDisable()
    {
        NormalRaceInfo.NeedStartGame -= OnStartGame;
        NormalRaceInfo.NeedAddGasInStation -= ShowAddOilBox;
        NormalRaceInfo.NotifyCollideGrease -= ShowCollideGrease;
        NormalRaceInfo.NotifyAddPowerType -= ShowPowerType;
        NormalRaceInfo.NotifiyDestoryNpc -= DestoryNpc;
        NormalRaceInfo.NotifyShowScoreText -= ShowScoreText;
        NormalRaceInfo.NotifyShowThirllingScore -= ShowCombo;
        NormalRaceInfo.DieRelayNotify -= ShowDieRelay;
		NormalRaceInfo.NeedAddGasRacer -= AddGasRacer;
    }

    void OnStartGame()
    {
        // Starts the big-boost countdown and the timed chain of power-up tips. Both are skipped
        // when no panel exists, but the start time below is still recorded, so the race clock runs
        // even without a panel.
        if (PanelEffect.instance != null)
        {
            PanelEffect.instance.SetStartBigBoostState();
            PanelEffect.instance.ShowRandPowerUpTip();
        }
        NormalRaceInfo.startTime = Time.time;
    }

    void ShowCombo(int times, int score, Vector3 worldPos, Vector3 playerWorldPos)
    {
        if (PanelEffect.instance != null)
        {
            PanelEffect.instance.ShowCombo(times, score, worldPos, playerWorldPos);
        }
    }

    void ShowScoreText(int score, Vector3 worldPos)
    {
        if (PanelEffect.instance != null)
        {
            PanelEffect.instance.ShowScoreText(score, worldPos);
        }
    }

    void DestoryNpc(Vector3 worldPos, int score)
    {
        if (PanelEffect.instance != null)
        {
            PanelEffect.instance.DestoryNpc(worldPos, score);
        }
    }

    void ShowPowerType(PowerType pt)
    {
        if (PanelEffect.instance != null)
        {
            PanelEffect.instance.ShowPowerType(pt);
        }
    }

    void ShowCollideGrease(float time)
    {
        if (PanelEffect.instance != null)
        {
            PanelEffect.instance.ShowCollideGrease(time);
        }
    }

    void ShowAddOilBox(float rate)
    {
        if (PanelEffect.instance != null)
        {
            PanelEffect.instance.ShowAddOilBox(rate);
        }
    }

    void ShowDieRelay()
    {
        if (PanelEffect.instance != null)
        {
            PanelEffect.instance.ShowDieRelay();
        }

    }

	/// <summary>
	/// Unlike the other handlers, the amount is not passed on, so the panel shows the same gas
	/// pickup pop-up for any value.
	/// </summary>
	void AddGasRacer(float rate){
		if(PanelEffect.instance != null){
			PanelEffect.instance.ShowAddGas ();
		}
	}

}
