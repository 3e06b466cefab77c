/*
 * Holds the data for one buff: identity, type, class, value, duration and effect resource names,
 * plus runtime-only fields kept out of serialization. Clone copies field by field, and GameObject
 * references are shared, not duplicated.
 */
using System;
using UnityEngine;

public class yyBuffEffect {
	public int effectId;
	public int effectName;
}

[Serializable]
public class yyBuffItem
{
	public int buffId;
	public int subBuffId;
	/// <summary>
	/// Zero means no group. The buff manager keeps only one active buff per nonzero group.
	/// </summary>
	public int groupId;

	public EBuffClass buffClass = EBuffClass.BC_Buff;
	
	public EBuffType buffType = EBuffType.BT_None;
	
	public float value = 0;
	
	/// <summary>
	/// Duration in seconds. The manager copies it into timeRemainder when the buff is added.
	/// </summary>
	public float baseTime = 1f;
	/// <summary>
	/// Counts down each frame; the buff expires at zero or below.
	/// </summary>
	[HideInInspector]
	[NonSerialized]
	public float timeRemainder = 0;
	
	public string resNameOfStartEffect;
	public float timeOfStartEffect;
	
	public string resNameOfProgressEffect;

	public string resNameOfEndEffect;
	public float timeOfEndEffect;

	[HideInInspector]
	[NonSerialized]
	public GameObject startEffectPrefab;
	[HideInInspector]
	[NonSerialized]
	public GameObject progressEffectPrefab;
	[HideInInspector]
	[NonSerialized]
	public GameObject endEffectPrefab;
	
	[HideInInspector]
	[NonSerialized]
	public GameObject startEffectInst;
	[HideInInspector]
	[NonSerialized]
	public GameObject progressEffectInst;
	[HideInInspector]
	[NonSerialized]
	public GameObject endEffectInst;

	/// <summary>
	/// Used by the manager so callers can reuse or change their item after adding it.
	/// </summary>
	public yyBuffItem Clone() {
		return new yyBuffItem{
			buffId = this.buffId,
			subBuffId = this.subBuffId,
			groupId = this.groupId,
			buffClass = this.buffClass,
			buffType = this.buffType,
			value = this.value,
			baseTime = this.baseTime,
			timeRemainder = this.timeRemainder,
			resNameOfStartEffect = this.resNameOfStartEffect,
			resNameOfProgressEffect = this.resNameOfProgressEffect,
			resNameOfEndEffect = this.resNameOfEndEffect,
			timeOfStartEffect = this.timeOfStartEffect,
			timeOfEndEffect = this.timeOfEndEffect,
			startEffectPrefab = this.startEffectPrefab,
			progressEffectPrefab = this.progressEffectPrefab,
			endEffectPrefab = this.endEffectPrefab,
			startEffectInst = this.startEffectInst,
			progressEffectInst = this.progressEffectInst,
			endEffectInst = this.endEffectInst
		};
	}
}
