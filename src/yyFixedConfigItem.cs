/*
 * Debug preset for a fixed item spawn: authored distance, interval, probability, count and item
 * id, plus runtime counters and per-channel weights. The runtime values are excluded from
 * serialization.
 */
using UnityEngine;
using System;

/// <summary>
/// 调试用，固定预设
/// </summary>
[Serializable] public class yyFixedConfigItem
{
	public int configId;
	
	public int startDistance; // 从多远开始炸
	public int minDisInterval;
	public int maxDisInterval;
	public int probality;
	public int needTimes;
	public int itemId;

	[NonSerialized]
	[HideInInspector]
	public int alreadyTimes;

	[NonSerialized]
	[HideInInspector]
	public int nextDistance;

	[NonSerialized]
	[HideInInspector]
	public bool active;

	/// <summary>
	/// Five weights by default, one per entry.
	/// </summary>
	public int[] channelWeights = new int[5];
}
