using UnityEngine;

/// <summary>
/// Drives begin, middle and pre-end effects for one buff type: None to Begin to Middle to PreEnd,
/// then back to None.
/// </summary>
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
	/// <summary>
	/// Two slots so subclasses can run a second middle effect beside slot 0.
	/// </summary>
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
		this.player = yyPlayerVehicle.instance;
	}

	protected virtual GameObject InstantiateEffect(GameObject prefab, string path) {
		if (yyDebugConfig.noBuffEffect) {
			return null;
		}

		// Null result is allowed; every caller checks before activating.
		if (prefab == null || this.player == null) {
			return null;
		}
		
		// Effect attaches at the named child of the player, or the player root when the path is
		// not found.
		Transform parent = this.player.mTransform.Find(path);
		if (parent == null) {
			parent = this.player.mTransform;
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
		EBuffType type = this.GetBuffTypeForHandler ();
		// Requires yyBuffManager.instance to exist; called every frame while idle.
		yyBuffItem item = yyBuffManager.instance.FindItemOfType (type);

		//start bigboost
		if (item != null) {
			this.StartBigBoost(item);
		}
	}

	private void StartBigBoost(yyBuffItem item) {

		this.buffItemRef = item;
		this.effectState = EEffectState.Begin;			

		this.beginEffectInst = this.InstantiateEffect(this.beginEffectPrefab, this.beginEffectPath);
		if (this.beginEffectInst != null) {
			this.beginEffectInst.SetActive(true);
		}



		OnSwithToStateBegin();
	}


	protected virtual void ProcessStateBegin() {
		// Elapsed time since the buff started, because timeRemainder counts down from baseTime.
		float currTime = this.buffItemRef.baseTime - this.buffItemRef.timeRemainder;
		if (currTime >= this.beginEffectTime) {
			if (this.beginEffectInst != null) {
				this.beginEffectInst.SetActive(false);
				NGUITools.Destroy(this.beginEffectInst);
				this.beginEffectInst = null;
			}

			this.effectState = EEffectState.Middle;

			this.midEffectInst[0] = this.InstantiateEffect(this.midEffectPrefab, this.midEffectPath);
			if (this.midEffectInst[0] != null) {
				this.midEffectInst[0].SetActive(true);
			}

			this.OnSwitchToStateMiddle();
		}
	}
	
	protected virtual void ProcessStateMiddle() {
		if (this.buffItemRef.timeRemainder <= this.preEndEffectTime) {
			if (this.midEffectInst[0] != null) {
				this.midEffectInst[0].SetActive(false);
				NGUITools.Destroy(this.midEffectInst[0]);
				this.midEffectInst[0] = null;
			}

			this.effectState = EEffectState.PreEnd;
			
			this.preEndEffectInst = this.InstantiateEffect(this.preEndEffectPrefab, this.preEndEffectPath);
			if (this.preEndEffectInst != null) {
				this.preEndEffectInst.SetActive(true);
			}
			
			this.OnSwitchToStatePreEnd();
		}
	}
	
	private void ProcessStatePreEnd() {
		// Reaching zero drops the buff reference so the None state can pick up the next buff of
		// this type.
		if (this.buffItemRef.timeRemainder <= 0f) {
			if (this.preEndEffectInst != null) {
				this.preEndEffectInst.SetActive(false);
				NGUITools.Destroy(this.preEndEffectInst);
				this.preEndEffectInst = null;
			}

			this.effectState = EEffectState.None;
			this.buffItemRef = null;

			this.OnSwitchToStateNone();
		}
	}

	protected override void Update () {
		base.Update ();

		// One state step per frame, so each transition takes effect on the following frame.
		switch(this.effectState) {
		case EEffectState.None:
			this.ProcessStateNone();
			break;
		case EEffectState.Begin:
			this.ProcessStateBegin();
			break;
		case EEffectState.Middle:
			this.ProcessStateMiddle();
			break;	
		case EEffectState.PreEnd:
			this.ProcessStatePreEnd();
			break;
		}
	}
}
