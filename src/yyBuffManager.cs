/*
 * Tracks active buffs and ticks their timers each frame. Buffs with groupId 0 go into a list where
 * duplicates stack. Grouped buffs go into a dictionary, where a new buff replaces the group's
 * current one after removing it. Each add and removal updates a per-type count and a per-type
 * tracked item before firing OnAddBuff or OnRemoveBuff. Queries read those tables or sum values
 * over both stores.
 */
using UnityEngine;
using System.Collections.Generic;

public class yyBuffManager : MonoBehaviour {
	BetterList<yyBuffItem> buffList = new BetterList<yyBuffItem>();
	Dictionary<int, yyBuffItem> groupBuffDict = new Dictionary<int, yyBuffItem>();

	public delegate void BuffNotifyDelegate(yyBuffItem item);
	public event BuffNotifyDelegate OnAddBuff;
	public event BuffNotifyDelegate OnRemoveBuff;

	/// <summary>
	/// Indexed by buff type; types outside 0 to BT_NUM-1 are skipped in the bookkeeping.
	/// </summary>
	int[] buffCountOfTypes = new int[(int)EBuffType.BT_NUM];
	yyBuffItem[] buffItemOfTypes = new yyBuffItem[(int)EBuffType.BT_NUM];

	public float stabilityOfVehicle = 0;

	public static yyBuffManager instance {get;private set;}

	void Awake() 	{		
		if (instance != null) {
			RaceDebug.LogWarning(string.Format("instance has value before set in {0}", GetType().Name));
		}
		
		instance = this;
	}

	void OnDestroy() {
		if (instance == null) {
			RaceDebug.LogWarning(string.Format("instance is null before clear in {0}", GetType().Name));
		}

		instance = null;		
	}

	// Update is called once per frame
	void Update () 	{
		// Timers advance by frame time, so buffs don't count down while Time.deltaTime is 0.
		ProcessStep(Time.deltaTime);
	}

	void OnAddBuffItem(yyBuffItem item)	{
		int type = (int)item.buffType;
		
		if (type >= 0 && type < buffCountOfTypes.Length) {
			buffCountOfTypes [type]++;
		}
		
		if (type >= 0 && type < buffItemOfTypes.Length) {
			buffItemOfTypes [type] = item;
		}

		if (OnAddBuff != null) {
			OnAddBuff(item);
		}
	}

	void OnRemoveBuffItem(yyBuffItem item) {
		int type = (int)item.buffType;
		// A buff removed early or replaced in its group ends too, so handlers tracking it see no time left.
		item.timeRemainder = 0f;
		
		if (type >= 0 && type < buffCountOfTypes.Length) {
			buffCountOfTypes [type]--;
		}
		
		if (type >= 0 && type < buffItemOfTypes.Length) {
			// Changed only if the removed item is still the newest, so an older buff expiring
			// keeps the newer entry; the newest's place goes to another active buff of the type.
			if (buffItemOfTypes[type] == item) {
				buffItemOfTypes [type] = null;
				foreach (yyBuffItem other in buffList) {
					if (other.buffType == item.buffType) buffItemOfTypes [type] = other;
				}
				foreach (yyBuffItem other in groupBuffDict.Values) {
					if (other.buffType == item.buffType) buffItemOfTypes [type] = other;
				}
			}
		}

		if (OnRemoveBuff != null) {
			OnRemoveBuff (item);
		}
	}

	/// <summary>
	/// Builds a buff from the given values and adds it through the singleton. Without an instance,
	/// nothing happens.
	/// </summary>
	public void AddBufferByType(EBuffType buffType, float baseTime = 0.2f, int value = 0, EBuffClass buffClass = EBuffClass.BC_Buff) {
		yyBuffItem item = new yyBuffItem();
		item.buffType = buffType;
		if (instance == null) {
			return;
		}

		item.baseTime = baseTime;
		item.value = value;
		item.buffClass = buffClass;
		instance.Add (item);
	}
	
	void ProcessStep(float deltaTime) {
		// Iterates backward so RemoveAt doesn't shift entries not yet visited.
		for (int i=buffList.size-1; i>=0; i--) {
			yyBuffItem item = buffList[i];
			item.timeRemainder -= deltaTime;
			
			if (item.timeRemainder <= 0.0f) {
				buffList.RemoveAt(i);
				OnRemoveBuffItem(item);
			}
		}

		// Expired grouped buffs are collected first because a dictionary can't be changed while it
		// is being enumerated.
		BetterList<yyBuffItem> groupBuffList = new BetterList<yyBuffItem>();
		foreach(KeyValuePair<int, yyBuffItem> pair in groupBuffDict) {
			yyBuffItem item = pair.Value;
			item.timeRemainder -= deltaTime;
			
			if (item.timeRemainder <= 0.0f) {
				groupBuffList.Add(item);
			}
		}

		for (int i=groupBuffList.size-1; i>=0; i--) {
			yyBuffItem item = groupBuffList[i];
			groupBuffDict.Remove(item.groupId);
			OnRemoveBuffItem(item);
		}
	}

	public void RemoveAllBuffOfType(EBuffType type) {
		for (int i=buffList.size-1; i>=0; i--) {
			yyBuffItem item = buffList[i];
			if (item.buffType == type) {
				buffList.RemoveAt(i);
				OnRemoveBuffItem(item);
			}
		}

		BetterList<yyBuffItem> groupBuffList = new BetterList<yyBuffItem>();
		foreach (KeyValuePair<int, yyBuffItem> pair in groupBuffDict) {
			yyBuffItem item = pair.Value;
			if (item.buffType == type) {
				groupBuffList.Add(item);
			}
		}

		for (int i=groupBuffList.size-1; i>=0; i--) {
			yyBuffItem item = groupBuffList[i];
			groupBuffDict.Remove(item.groupId);
			OnRemoveBuffItem(item);
		}


	}

	public void Add(yyBuffItem itemParam) {
		// Stores a clone, so the caller's own item is not ticked or changed here.
		yyBuffItem item = itemParam.Clone();
		item.timeRemainder = item.baseTime;

		if (item.groupId == 0) {
			buffList.Add (item);
			OnAddBuffItem(item);
		}
		else {
			yyBuffItem existItem;
			int groupId = item.groupId;

			// Example: adding a group 5 buff while one is active removes the old one and fires
			// OnRemoveBuff. Then it adds the new one.
			if (groupBuffDict.TryGetValue(groupId, out existItem)) {
				groupBuffDict.Remove(groupId);
				OnRemoveBuffItem(existItem);
			}

			groupBuffDict.Add(groupId, item);
			OnAddBuffItem(item);
		}
	}

	/// <summary>
	/// Returns the active buff tracked for the type, or null if none is tracked.
	/// </summary>
	public yyBuffItem FindItemOfType(EBuffType buffType) {
		int i = (int)buffType;
		if (i >= 0 && i < buffItemOfTypes.Length) {
			return buffItemOfTypes[i];
		}

		return null;
	}

	public bool ExistsBuffOfType(EBuffType buffType) {
		int i = (int)buffType;
		if (i >= 0 && i < buffCountOfTypes.Length) {
			return buffCountOfTypes[i] > 0;
		}

		return false;
	}

	/// <summary>
	/// Returns 0 when no manager exists.
	/// </summary>
	public static float CalcTotalValueOfTypeSafe(EBuffType buffTypeToCalc) {
		if (instance == null) {
			return 0f;
		}

		return instance.CalcTotalValueOfType (buffTypeToCalc);
	}

	/// <summary>
	/// Sums values over both stores: an ungrouped buff of 3 plus one of 6 gives 9.
	/// </summary>
	public float CalcTotalValueOfType(EBuffType buffTypeToCalc) {
		float value = 0f;
		foreach (yyBuffItem item in buffList) {
			if (item.buffType == buffTypeToCalc) {
				value += item.value;
			}
		}

		foreach (KeyValuePair<int, yyBuffItem> pair in groupBuffDict) {
			yyBuffItem item = pair.Value;
			if (item.buffType == buffTypeToCalc) {
				value += item.value;
			}
		}
		return value;
	}
}
