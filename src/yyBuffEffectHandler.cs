/*
 * Drives effects for one buff type through a per-frame state machine: None, Begin, Middle, PreEnd,
 * then back to None. In None it asks the buff manager for the tracked item of its type and keeps a
 * reference to it. The later states read that item's remaining time; each change destroys the
 * current effect, spawns the next and calls an overridable hook. At most one state change happens
 * per frame.
 */
using UnityEngine;

public abstract class yyBuffEffectHandler : yyBuffHandler {

	protected enum EEffectState {
		None,
		Begin,
		Middle,
		PreEnd
	}

	public GameObject beginEffectPrefab;
	public string beginEffectPath;
	public float beginEffectTime = 0f;
	private GameObject beginEffectInst;

    public GameObject midEffectPrefab;
	public string midEffectPath;
	protected GameObject[] midEffectInst = new GameObject[2];

	public GameObject preEndEffectPrefab;
	public string preEndEffectPath;
	public float preEndEffectTime = 0f;
	protected GameObject preEndEffectInst;

	private yyPlayerVehicle player;
	protected EEffectState effectState = EEffectState.None;

	protected abstract EBuffType GetBuffTypeForHandler();

	protected override void Start() {
		base.Start ();
		player = yyPlayerVehicle.instance;
	}

	/// <summary>
	/// Effects are parented to the named child of the player's transform, or to the transform
	/// itself when the path finds nothing. Returns null when buff effects are turned off for
	/// debugging, or when no prefab or player exists.
	/// </summary>
	protected virtual GameObject InstantiateEffect(GameObject prefab, string path) {
		if (yyDebugConfig.noBuffEffect) {
			return null;
		}

		if (prefab == null || player == null) {
			return null;
		}
		
		Transform parent = player.mTransform.Find(path);
		if (parent == null) {
			parent = player.mTransform;
		}
	
		return yyTools.Instantiate(prefab, parent);
	}

	protected virtual void OnSwithToStateBegin() {

	}

	protected virtual void OnSwitchToStateMiddle() {

	}

	protected virtual void OnSwitchToStatePreEnd() {

	}

	protected virtual void OnSwitchToStateNone() {
	}

	private void ProcessStateNone() {
		EBuffType type = GetBuffTypeForHandler ();
		yyBuffItem item = yyBuffManager.instance.FindItemOfType (type);

		//start bigboost
		if (item != null) {
			StartBigBoost(item);
		}
	}

	private void StartBigBoost(yyBuffItem item) {

		buffItemRef = item;
		effectState = EEffectState.Begin;			

		beginEffectInst = InstantiateEffect(beginEffectPrefab, beginEffectPath);
		if (beginEffectInst != null) {
			beginEffectInst.SetActive(true);
		}



		OnSwithToStateBegin();
	}


	protected virtual void ProcessStateBegin() {
		// Elapsed time is baseTime minus timeRemainder: a 5 second buff with 4.5 seconds left is
		// 0.5 seconds in. With beginEffectTime 0, the switch happens on the frame after the buff
		// is found.
		float currTime = buffItemRef.baseTime - buffItemRef.timeRemainder;
		if (currTime >= beginEffectTime) {
			if (beginEffectInst != null) {
				beginEffectInst.SetActive(false);
				NGUITools.Destroy(beginEffectInst);
				beginEffectInst = null;
			}

			effectState = EEffectState.Middle;

			midEffectInst[0] = InstantiateEffect(midEffectPrefab, midEffectPath);
			if (midEffectInst[0] != null) {
				midEffectInst[0].SetActive(true);
			}

			OnSwitchToStateMiddle();
		}
	}
	
	protected virtual void ProcessStateMiddle() {
		if (buffItemRef.timeRemainder <= preEndEffectTime) {
			if (midEffectInst[0] != null) {
				midEffectInst[0].SetActive(false);
				NGUITools.Destroy(midEffectInst[0]);
				midEffectInst[0] = null;
			}

			effectState = EEffectState.PreEnd;
			
			preEndEffectInst = InstantiateEffect(preEndEffectPrefab, preEndEffectPath);
			if (preEndEffectInst != null) {
				preEndEffectInst.SetActive(true);
			}
			
			OnSwitchToStatePreEnd();
		}
	}
	
	private void ProcessStatePreEnd() {
		// A buff removed early has its timeRemainder set to 0 by the manager, so the cycle still
		// ends. If another buff of the type is tracked, None picks it up on the next frame.
		if (buffItemRef.timeRemainder <= 0f) {
			if (preEndEffectInst != null) {
				preEndEffectInst.SetActive(false);
				NGUITools.Destroy(preEndEffectInst);
				preEndEffectInst = null;
			}

			effectState = EEffectState.None;
			buffItemRef = null;

			OnSwitchToStateNone();
		}
	}

	protected override void Update () {
		base.Update ();

		switch(effectState) {
		case EEffectState.None:
			ProcessStateNone();
			break;
		case EEffectState.Begin:
			ProcessStateBegin();
			break;
		case EEffectState.Middle:
			ProcessStateMiddle();
			break;	
		case EEffectState.PreEnd:
			ProcessStatePreEnd();
			break;
		}
	}
}
