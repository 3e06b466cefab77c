/*
 * Handles the shock-wave buff's state callbacks. On Begin it adds an extra acceleration buff
 * lasting the shock wave's remaining time and plays the bomb sound and voice. On Middle it starts
 * a camera shake that re-invokes itself every 0.1 s. On PreEnd it cancels that loop and, 0.2 s
 * later, adds a 0.2 s explosion-state buff.
 */
using UnityEngine;

public class yyShockWaveBuffHandler : yyBuffEffectHandler
{
    protected override EBuffType GetBuffTypeForHandler()
    {
        return EBuffType.BT_InShockWaveState;
    }

    protected override void Update()
    {
        base.Update();
    }

    private void ProcessStep()
    {
        // Stops the repeating shake once the state has left Middle, in case the cancel in PreEnd
        // did not catch it.
        if (effectState != EEffectState.Middle)
            return;

        if (yyRaceCameraEffect.instance != null)
        {
            yyRaceCameraEffect.instance.PlayCamShake(true, yyRaceCameraEffect.AnimName_Boost_PreShake, 0.5f);
        }

        // Reschedules by method name, so renaming ProcessStep breaks both this call and the
        // CancelInvoke.
        Invoke("ProcessStep", 0.1f);
    }

    protected override void OnSwithToStateBegin()
    {
        if (yyBuffManager.instance == null)
        {
            return;
        }

        yyBuffItem newBuff = new yyBuffItem();
        newBuff.buffType = EBuffType.BT_AdditionAccel;
        newBuff.baseTime = buffItemRef.timeRemainder;
        yyBuffManager.instance.Add(newBuff);

        yyAudioManager.PlaySoundEffect(ESoundEffectType.ESET_ENERGY_BOMB, 1f);
        yyAudioManager.PlayVoice(EVoiceType.EVT_ENERGY_BOMB, 1f);
    }

    protected override void OnSwitchToStateMiddle()
    {
        ProcessStep();
    }

    protected override void OnSwitchToStatePreEnd()
    {
        CancelInvoke("ProcessStep");

        Invoke("AddInExplosionStateBuff", 0.2f);
    }

    private void AddInExplosionStateBuff()
    {
        if (yyBuffManager.instance == null)
        {
            return;
        }

        yyBuffManager.instance.AddBufferByType(EBuffType.BT_InExplosionState, 0.2f, 0, EBuffClass.BC_Buff);
    }
}
