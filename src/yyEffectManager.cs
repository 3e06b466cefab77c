/*
 * Spawns the player vehicle's speed effects and switches them on and off each frame from the
 * player's motion. Start instantiates all four inactive: three under the player transform and the
 * road-side line under this object. Update then sets each one active only while its threshold
 * holds.
 */
using UnityEngine;
using System;

public class yyEffectManager : MonoBehaviour 
{
	[Serializable]public class EffectItem
	{
		public GameObject effectPrefab;
		public string pathOfParent;

		/// <summary>
		/// The spawned copy; SetEffectActive does nothing while this is null.
		/// </summary>
		[HideInInspector][NonSerialized]public GameObject effectInst;
	};

	public EffectItem windAccel;
	public EffectItem speedLine;
	public EffectItem wakeFlame;
	public EffectItem roadSideSpeedLine;

	private bool hasEffect;
	private bool destroyEffect;
	/// <summary>
	/// 主角
	/// </summary>
	private yyPlayerVehicle player;

	void Start () 
	{
		player = yyPlayerVehicle.instance;

		InstantiatePlayerVehicleEffect(windAccel, false);
		InstantiatePlayerVehicleEffect(speedLine, false);
		InstantiatePlayerVehicleEffect(wakeFlame, false);

		InstantiateEffect(roadSideSpeedLine, this.transform, false);
	}

	/// <summary>
	/// 生成主角特效
	/// </summary>
	void InstantiatePlayerVehicleEffect(EffectItem item, bool bActive)
	{
		InstantiateEffect(item, player.mTransform, bActive);
	}

	void InstantiateEffect(EffectItem item, Transform rootTrans, bool bActive)
	{
		if(item == null || item.effectPrefab == null)
		{
			return;
		}
		
		// An empty or unknown pathOfParent falls back to the root transform itself.
		Transform parentRoot = rootTrans.Find(item.pathOfParent);
		if(parentRoot == null)
		{
			parentRoot = rootTrans;
		}
		
		item.effectInst = yyTools.Instantiate(item.effectPrefab, parentRoot);
		item.effectInst.SetActive(bActive);
	}

	/// <summary>
	/// 判断是否需要显示
	/// </summary>
	private bool NeedShowWindAccel()
	{
		// Relative to the player's speed limit: with maxSpeedAttr 50, wind shows at forward speed
		// 30 or more, and only while curAccel is at least 1.
		return player.curAccel >= 1.0f && player.Velocity.z >= (player.maxSpeedAttr * 0.6f);
	}

	private bool NeedShowSpeedLine()
	{
		// Same example: speed lines appear from forward speed 15.
		return player.Velocity.z >= (player.maxSpeedAttr * 0.3f);
	}

	private bool NeedShowRoadSideSpeedLine()
	{
		// A fixed speed of 30, independent of maxSpeedAttr.
		return player.Velocity.z >= 30;
	}

	private bool NeedShowWakeFlame()
	{
		return player.curAdditionAccel >= 1.0f;
	}

	/// <summary>
	/// 设置是否active状态
	/// </summary>
	void SetEffectActive(EffectItem item, bool bActive)
	{
		if(item != null && item.effectInst != null)
		{
			item.effectInst.SetActive(bActive);
		}
	}

	void Update () 
	{
		if(player == null)
		{
			return;
		}

		SetEffectActive(windAccel, NeedShowWindAccel());
		SetEffectActive(speedLine, NeedShowSpeedLine());
		SetEffectActive(wakeFlame, NeedShowWakeFlame());
		SetEffectActive(roadSideSpeedLine, NeedShowRoadSideSpeedLine());
	}
}
