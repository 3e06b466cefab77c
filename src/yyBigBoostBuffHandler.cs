/*
 * Extends the buff effect state machine for BT_InBIgBoostState with a second middle effect and
 * extra buffs. On entering Begin it plays a sound effect and a voice. Then, 0.7 seconds later, it
 * adds two BT_AdditionAccelByVal buffs. On entering PreEnd it adds a 0.2 second
 * BT_InExplosionState buff 0.2 seconds later.
 */
using UnityEngine;

public class yyBigBoostBuffHandler : yyBuffEffectHandler {

	public GameObject midEffectPrefab2;
	public string midEffectPath2;

	protected override EBuffType GetBuffTypeForHandler() {
		return EBuffType.BT_InBIgBoostState;
	}

	protected override void ProcessStateBegin ()
	{
		float currTime = buffItemRef.baseTime - buffItemRef.timeRemainder;
		// Spawned in the same frame that the base class moves to Middle and spawns the first
		// middle effect.
		if (currTime >= beginEffectTime && midEffectInst[1] == null) {

			midEffectInst[1] = InstantiateEffect(midEffectPrefab2, midEffectPath2);
			if (midEffectInst[1] != null) {
				midEffectInst[1].SetActive(true);
			}			
		}

		base.ProcessStateBegin();
	}

	protected override GameObject InstantiateEffect (GameObject prefab, string path) {
		return base.InstantiateEffect(prefab, path);
	}

	/// <summary>
	/// Replaces the base logic. The first middle effect is removed 0.6 seconds before the pre-end
	/// threshold and the second at the threshold. With preEndEffectTime 1, that is at 1.6 and 1.0
	/// seconds remaining.
	/// </summary>
	protected override void ProcessStateMiddle ()
	{
		if (buffItemRef.timeRemainder <= preEndEffectTime + 0.6f) {
			if (midEffectInst [0] != null) {
				midEffectInst[0].SetActive(false);
				NGUITools.Destroy(midEffectInst[0]);
				midEffectInst[0] = null;
			}
		}

		if (buffItemRef.timeRemainder <= preEndEffectTime) {
			if (midEffectInst [1] != null) {
				midEffectInst[1].SetActive(false);
				NGUITools.Destroy(midEffectInst[1]);
				midEffectInst[1] = null;
			}

			effectState = EEffectState.PreEnd;

			preEndEffectInst = InstantiateEffect(preEndEffectPrefab, preEndEffectPath);
			if (preEndEffectInst != null) {
				preEndEffectInst.SetActive(true);
			}

			OnSwitchToStatePreEnd ();
		}
	}

	protected override void OnSwitchToStateMiddle ()
	{

	}

	private void AddAdditionAccelBuff() {
		base.OnSwitchToStateMiddle ();

		if (yyBuffManager.instance == null) {
			return;
		}

		
		// Reusing this item for the second buff works because Add stores a clone. While both buffs
		// are active, their summed value is 9. The first buff's duration is read when the Invoke
		// fires.
		yyBuffItem item = new yyBuffItem ();
		item.buffType = EBuffType.BT_AdditionAccelByVal;
		item.value = 3f;
		item.baseTime = buffItemRef.timeRemainder;
		yyBuffManager.instance.Add (item);

		item.value = 6;
		item.baseTime = 0.5f;

		yyBuffManager.instance.Add (item);
	}

	protected override void OnSwithToStateBegin ()
	{
		Invoke ("AddAdditionAccelBuff", 0.7f);
		yyAudioManager.PlaySoundEffect (ESoundEffectType.ESET_EAT_BIGBOOST);
		yyAudioManager.PlayVoice (EVoiceType.EVT_BIGBOOST);
	}

	protected override void OnSwitchToStatePreEnd ()
	{
		Invoke ("AddInExplosionStateBuff", 0.2f);
	}

	private void AddInExplosionStateBuff() {
		if (yyBuffManager.instance == null) {
			return;
		}
		
		yyBuffManager.instance.AddBufferByType (EBuffType.BT_InExplosionState, 0.2f, 0);
	}
}
