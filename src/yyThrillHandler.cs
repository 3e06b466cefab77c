/*
 * Tracks near-miss thrill combos for the player. For each thrill it plays a voice, optionally adds
 * a buff, awards a score and shows a per-combo effect. Static AddThrill, OnCollided and
 * EnterSpecialState forward to the single instance set in Awake. A combo grows when the next
 * thrill comes within comboTimeInterval or while disableTimeCheck is set. A collision resets it
 * unless a big-boost, gun or shock-wave buff is active.
 */
using UnityEngine;

public class yyThrillHandler : MonoBehaviour
{
    public static yyThrillHandler instance { get; private set; }

    public GameObject[] comboEffectPrefabs;
    /// <summary>
    /// Parallel to comboEffectPrefabs and built in Start under the player's animated mesh. Combo n
    /// uses index n-1.
    /// </summary>
    private GameObject[] comboEffectInsts;

    private GameObject curEffect = null;
    private float curEffectTimeRemainder = 0.0f;

    public float comboTimeInterval = 1.0f;
    public yyBuffItem buffAddOnThrill;

    private int combo = 0;
    private float lastComboTime = 0.0f;

    private bool disableTimeCheck = false;

    /// <summary>
    /// With an interval of 1.0, a thrill at t=3.0 after one at t=2.5 extends the combo, while a
    /// thrill at t=4.0 starts again at 1.
    /// </summary>
    private int CalcComboOnThrill()
    {
        if (combo <= 0)
        {
            return 1;
        }

        if (this.disableTimeCheck)
        {
            return combo + 1;
        }

        if (Time.time - this.lastComboTime < comboTimeInterval)
        {
            return combo + 1;
        }

        return 1;
    }

    private bool InSpecialState()
    {
        yyBuffManager bm = yyBuffManager.instance;
        if (bm == null)
        {
            return false;
        }

        return bm.ExistsBuffOfType(EBuffType.BT_InBIgBoostState) || bm.ExistsBuffOfType(EBuffType.BT_InGunState) || bm.ExistsBuffOfType(EBuffType.BT_InShockWaveState);
    }

    public static void AddThrill(yyNPCVehicle npc)
    {
        if (instance) instance.AddThrillImpl(npc);
    }

    public static void OnCollided()
    {
        if (instance) instance.OnCollidedImpl();
    }

    public static void EnterSpecialState()
    {
        if (instance) instance.disableTimeCheck = true;
    }

    public void AddThrillImpl(yyNPCVehicle npc)
    {
        this.combo = this.CalcComboOnThrill();
        this.lastComboTime = Time.time;

        // The time check is switched off by EnterSpecialState and switched back on at the first
        // thrill that happens outside the special buffs.
        if (!this.InSpecialState())
        {
            this.disableTimeCheck = false;
        }

        // Combo 1 maps to EVT_THRILL_2 and each higher combo to the next enum value, capped at the
        // last of EVT_THRILL_COMBO_CNT values. This depends on those voice values being
        // consecutive.
        EVoiceType voiceType = (EVoiceType)((int)EVoiceType.EVT_THRILL_2 + Mathf.Min((this.combo - 1), (int)EVoiceType.EVT_THRILL_COMBO_CNT - 1));
        yyAudioManager.PlayVoice(voiceType, 1f);

        if (buffAddOnThrill != null && yyBuffManager.instance != null)
        {
            yyBuffManager.instance.Add(buffAddOnThrill);
        }

        // Forward speed is scaled by the square root of the combo, clamped to 1..50. For example,
        // speed 40 at combo 4 gives 80, so the score is 80*(5+gasStationNumber) plus
        // currentDistance/80.
        float distance = yyPlayerVehicle.instance.Velocity.z * Mathf.Sqrt(Mathf.Clamp(this.combo, 1, 50));
        // A velocity of zero makes distance zero; the distance share is then left out, not divided by zero.
        float score = distance * (5.0f + NormalRaceInfo.gasStationNumber) + (distance > 0 ? NormalRaceInfo.currentDistance / distance : 0);
        int rscore = Mathf.RoundToInt(score);

        NormalRaceInfo.ShowThrilling(this.combo, rscore, npc.transform.position, yyPlayerVehicle.instance.mTransform.position);
        NormalRaceInfo.AddScore(ScoreType.Thrilling, rscore, Vector3.zero);

        // Combos beyond the number of effects reuse the last one.
        int index = Mathf.Clamp(this.combo - 1, 0, this.comboEffectInsts.Length - 1);
        StartPlayEffect(comboEffectInsts[index], 0.5f);
    }

    public void OnCollidedImpl()
    {
        if (InSpecialState())
        {
            return;
        }

        this.combo = 0;
    }

    private void StartPlayEffect(GameObject effectInst, float playTime)
    {
        if (effectInst == null)
            return;

        // Replaying the effect that is already showing only restarts its timer.
        if (effectInst == curEffect)
        {
            curEffectTimeRemainder = playTime;
            return;
        }

        if (curEffect != null)
        {
            curEffect.SetActive(false);
            curEffect = null;
            curEffectTimeRemainder = 0;
        }

        if (effectInst != null)
        {
            curEffect = effectInst;
            curEffect.SetActive(true);
            curEffectTimeRemainder = playTime;
        }
    }

    void Start()
    {
        int len = comboEffectPrefabs.Length;
        comboEffectInsts = new GameObject[len];
        for (int i = 0; i < len; i++)
        {
            if (comboEffectPrefabs[i] == null)
            {
                comboEffectInsts[i] = null;
                continue;
            }

            // Requires yyPlayerVehicle.instance to exist by this object's Start.
            comboEffectInsts[i] = yyTools.Instantiate(comboEffectPrefabs[i], yyPlayerVehicle.instance.mMeshWithAnimTrans);
            if (comboEffectInsts[i] != null)
            {
                comboEffectInsts[i].SetActive(false);
            }
        }

        curEffect = null;
    }

    void Awake()
    {
        if (instance != null)
        {
            RaceDebug.LogWarning(string.Format("Warning: {0}::instance is not null", this.GetType().Name));
        }

        instance = this;
    }

    void OnDestroy()
    {
        if (instance != this)
        {
            RaceDebug.LogWarning(string.Format("Warning: {0}::instance not equal this", this.GetType().Name));
        }

        instance = null;
    }

    void Update()
    {
        if (curEffect != null)
        {
            curEffectTimeRemainder -= Time.deltaTime;
            if (curEffectTimeRemainder <= 0)
            {
                curEffect.SetActive(false);
                curEffect = null;
            }
        }
    }
}
