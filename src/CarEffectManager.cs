/*
 * Spawns visual effects on the player car from game state polled on every physics step.
 * FixedUpdate checks the active power-ups in PowerUpManager and the energy charges in AngryInfo,
 * then instantiates the matching prefab under staticData.carEffectTrans. Boolean flags record
 * which effects of the current activation are already spawned, so each appears once, and they are
 * cleared when the condition ends so the next activation spawns again. The spawned objects are not
 * tracked or destroyed here. Start caches the PowerUpManager and StaticData singletons, so every
 * other method assumes Start has run.
 */
using UnityEngine;

public class CarEffectManager : MonoBehaviour
{
    public static CarEffectManager instance;

    private PowerUpManager powerUpManager;

    //大爆发buffer
    private bool isShowBigBoost = false;
    private bool isShowBigBoostBegin = false;
    private bool isShowBigBoostEnd = false;

    public GameObject bigBoostBuffer;
    public GameObject bigBoostBufferBegin;
    public GameObject bigBoostBufferEnd;
    public GameObject giantBuffer;

    public GameObject particleWindAccel;
    public GameObject bufferBar;
    public GameObject eatProps;

    //冲击波
    public GameObject shock;
    private bool isShowShock = false;
    public GameObject shockEnd;
    private bool isShowShockEnd = false;
    
    //磁铁
    public GameObject magnet;
    private bool isShowMagnet = false;
    
    //气球盾
    public GameObject shellBall;
    private bool isShowShellBall = false;

    public GameObject shieldCrash;
    public Animation shieldCrashAnim;

    private StaticData staticData;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        powerUpManager = PowerUpManager.instance;
        staticData = StaticData.instance;
    }

    /// <summary>
    /// Spawns the shield-break effect and spends energy. It does nothing while Shield, BigBoost or
    /// Shock is active, or when fewer than one charge (0.3 of the gauge) is stored.
    /// </summary>
    public void PlayShieldCrash()
    {
        if(powerUpManager.hasPowerUp(PowerType.Shield) || powerUpManager.hasPowerUp(PowerType.BigBoost) || powerUpManager.hasPowerUp(PowerType.Shock))
        {
            return;
        }
        
        if(AngryInfo.curAngryNum >= 1)
        {
            // The parent setter keeps world position, so assigning the copy's world position as
            // its local position reuses the prefab's stored offset relative to carEffectTrans.
            // Every effect here is spawned the same way.
            GameObject go = Instantiate(shieldCrash) as GameObject;
            go.transform.parent = staticData.carEffectTrans;
            go.transform.localPosition = go.transform.position;
            go.transform.localRotation = go.transform.rotation;
            go.SetActive(true);

            // Costs one shield charge, 0.3 of the energy gauge: a gauge at 0.5 drops to 0.2 and
            // loses its charge.
            AngryInfo.subBuff(0.3f);
        }
    }

    public void RefreshMagnet()
    {
        // While a magnet is shown and still active, nothing is spawned. Once the power-up is gone
        // the flag clears, so the next magnet spawns a fresh effect.
        if(isShowMagnet && powerUpManager.hasPowerUp(PowerType.Magnet)) return;
        if(powerUpManager.hasPowerUp(PowerType.Magnet))
        {
            GameObject go = Instantiate(magnet) as GameObject;
            go.transform.parent = staticData.carEffectTrans;
            go.transform.localPosition = go.transform.position;
            go.transform.localRotation = go.transform.rotation;
            go.SetActive(true);
            isShowMagnet = true;
        }
        else
        {
            isShowMagnet = false;
        }
    }


    void FixedUpdate()
    {
        bigBoost();
        refreshShieldEffect();
        RefreshMagnet();
        RefreshShockEffect();
    }

    private void RefreshShockEffect()
    {
        if(powerUpManager.hasPowerUp(PowerType.Shock))
        {
            // The start effect spawns on the first step of an activation and returns, so the end
            // check below waits at least one more step.
            if(!isShowShock)
            {
                GameObject go = Instantiate(shock) as GameObject;
                go.transform.parent = staticData.carEffectTrans;
                go.transform.localPosition = go.transform.position;
                go.transform.localRotation = go.transform.rotation;
                go.SetActive(true);
                
                isShowShock = true;
                return;
            }
            
            if(isShowShockEnd)
            {
                return;
            }
            
            // The end effect fires once, in the last second: with a 10 s shock it appears when
            // costTime first reaches 9.
            if(powerUpManager.getPowerUp(PowerType.Shock).leftTime <= 1)
            {
                GameObject go = Instantiate(shockEnd) as GameObject;
                go.transform.parent = staticData.carEffectTrans;
                go.transform.localPosition = go.transform.position;
                go.transform.localRotation = go.transform.rotation;
                go.SetActive(true);
                
                isShowShockEnd = true;
            }
        }
        else
        {
            isShowShock = false;
            isShowShockEnd = false;
        }
    }

    void refreshShieldEffect()
    {
        // The shell ball appears when at least one charge (gauge at 0.3 or more) is stored.
        // Dropping to zero charges clears the flag, so it appears again on the next charge.
        if(AngryInfo.curAngryNum >= 1)
        {
            if(!isShowShellBall)
            {
                GameObject go = Instantiate(shellBall) as GameObject;
                go.transform.parent = staticData.carEffectTrans;
                go.transform.localPosition = go.transform.position;
                go.transform.localRotation = go.transform.rotation;
                go.SetActive(true);
                
                isShowShellBall = true;
            }
        }
        else
        {
            isShowShellBall = false;
        }

    }

    private void bigBoost()
    {
        if (powerUpManager.hasPowerUp(PowerType.BigBoost))
        {
            if (!isShowBigBoostBegin)
            {
                GameObject go = Instantiate(bigBoostBufferBegin) as GameObject;
                go.transform.parent = staticData.carEffectTrans;
                go.transform.localPosition = go.transform.position;
                go.transform.localRotation = go.transform.rotation;
                go.SetActive(true);

                isShowBigBoostBegin = true;
                return;
            }



            // The main effect waits until the boost has run for over 1 s, after the begin effect.
            // With a 6 s boost, begin spawns on the first step, main after 1 s and end from 5 s
            // on.
            if (!isShowBigBoost && powerUpManager.getPowerUp(PowerType.BigBoost).costTime > 1)
            {
                GameObject go = Instantiate(bigBoostBuffer) as GameObject;
                go.transform.parent = staticData.carEffectTrans;
                go.transform.localPosition = go.transform.position;
                go.transform.localRotation = go.transform.rotation;
                go.SetActive(true);

                isShowBigBoost = true;
            }
            

            if (!isShowBigBoostEnd && powerUpManager.getPowerUp(PowerType.BigBoost).leftTime <= 1)
            {
                GameObject go = Instantiate(bigBoostBufferEnd) as GameObject;
                go.transform.parent = staticData.carEffectTrans;
                go.transform.localPosition = go.transform.position;
                go.transform.localRotation = go.transform.rotation;
                go.SetActive(true);

                isShowBigBoostEnd = true;
            }
        }
        else
        {
            // All three stage flags reset together, so the next boost replays begin, main and end.
            isShowBigBoostEnd = false;
            isShowBigBoost = false;
            isShowBigBoostBegin = false;
        }
    }
}
