/*
 * Sets up a pickup from a shared table of per-item settings. A static dictionary keyed by itemId
 * holds each ConfigInfo, and AssignBuffItems then binds the matching buff items to every entry, so
 * SetConfigInfos has to run before AssignBuffItems. On Start an instance loads its model under its
 * own transform, resizes its BoxCollider and loads the pickup effect prefab, all from its
 * configInfo. On pickup it runs the base behaviour and then hands each bound buff item to the buff
 * manager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class yyCommPickupItem : yyPickupItem 
{
	/// <summary>
	/// 设备配置表信息
	/// </summary>
	public ConfigInfo configInfo;

	/// <summary>
	/// Settings for one item; buffItems is filled at runtime by AssignBuffItems and is not
	/// serialized.
	/// </summary>
	[Serializable]public class ConfigInfo
	{
		public int itemId;				// 道具ID
		public string modelResName;		// 模型资源名
		public string effectResName;		// 吃到道具特效名
		public int buffId; // 对应Buff
		
		public Vector3 sizeOfCollider = new Vector3(1, 1, 1);	// Collider包围盒大小
		public Vector3 centerOfCollider = new Vector3(0, 0, 0);	// Collider包围盒中心
		
		// buff数据绑定
		[HideInInspector][System.NonSerializedAttribute]public yyBuffItem[] buffItems;
	};

	public static Dictionary<int, ConfigInfo> configInfoDict = new Dictionary<int, ConfigInfo>();

	/// <summary>
	/// 设置configInfo列表
	/// </summary>
	public static void SetConfigInfos(ConfigInfo[] infos)
	{
		if(configInfoDict == null)
		{
			configInfoDict = new Dictionary<int, ConfigInfo>();
		}

		// The table is emptied even when infos is null, so passing null leaves no items findable.
		configInfoDict.Clear();

		if(infos == null)
		{
			return;
		}

		foreach(var info in infos)
		{
			if(info == null)
			{
				continue;
			}

			// Dictionary.Add throws on a repeated itemId, and the entries added before it stay in
			// the table.
			configInfoDict.Add(info.itemId, info);
		}
	}

	/// <summary>
	/// 根据Id找到对应信息
	/// </summary>
	public static ConfigInfo FindItemById(int itemId)
	{
		if(configInfoDict != null)
		{
			ConfigInfo result = null;
			if(configInfoDict.TryGetValue(itemId, out result))
			{
				return result;
			}
		}

		return null;
	}

	private static yyBuffItem[] FetchBuffWithId(yyBuffItem[] buffs, int buffId)
	{
		if(buffs == null)
		{
			return null;
		}

		// Collects every buff whose buffId matches: buffs with ids 3, 5, 3 and buffId 3 give a
		// two-element array. No match gives null rather than an empty array, which
		// ProcessAddBuffOnPickup treats as nothing to add.
		BetterList<yyBuffItem> list = new BetterList<yyBuffItem>();
		foreach(var b in buffs)
		{
			if(b.buffId == buffId)
			{
				list.Add(b);
			}
		}

		if(list.size > 0)
		{
			return list.ToArray();
		}

		return null;
	}

	public static void AssignBuffItems(yyBuffItem[] buffs)
	{
		foreach(var itemKvp in configInfoDict)
		{
			ConfigInfo info = itemKvp.Value;
			if(info != null)
			{
				// Replaces any earlier binding, so a second call with a new buff list rebinds
				// every entry.
				info.buffItems = FetchBuffWithId(buffs, info.buffId);
			}
		}
	}

	protected override void Start()
	{
		base.Start();

		// The collider step finds the BoxCollider on this object, not on the loaded model, so its
		// order relative to LoadModel does not change the result.
		LoadModel();
		AssignedColliderConfig();
		LoadEffect();
	}

	/// <summary>
	/// 加载模型
	/// </summary>
	private void LoadModel()
	{
		if(configInfo == null)
		{
			return;
		}

		if(string.IsNullOrEmpty(configInfo.modelResName))
		{
			return;
		}

		var go = Resources.Load<GameObject>(configInfo.modelResName);
		if(go == null)
		{
			return;
		}

		yyTools.Instantiate(go, this.transform);
	}

	/// <summary>
	/// 加载道具特效
	/// </summary>
	private void LoadEffect()
	{
		if(configInfo == null)
		{
			return;
		}

		if(string.IsNullOrEmpty(configInfo.effectResName))
		{
			return;
		}

		effectPrefabOnPickup = (GameObject)Resources.Load(configInfo.effectResName, typeof(GameObject));
	}

	protected override void OnPickup()
	{
		base.OnPickup();

		ProcessAddBuffOnPickup();
	}

	/// <summary>
	/// 添加buff下去
	/// </summary>
	private void ProcessAddBuffOnPickup()
	{
		if(configInfo == null)
		{
			return;
		}

		if(configInfo.buffItems == null)
		{
			return;
		}

		yyBuffManager manager = yyBuffManager.instance;
		if(manager == null)
		{
			return;
		}

		// Each bound buff is added once per pickup, in table order.
		foreach(var buffItem in configInfo.buffItems)
		{
			manager.Add(buffItem);
		}
	}

	/// <summary>
	/// 根据配置指定碰撞盒
	/// </summary>
	private void AssignedColliderConfig()
	{
		if(configInfo == null)
		{
			return;
		}

		var collider = this.GetComponent<BoxCollider>();
		if(collider == null)
		{
			return;
		}

		collider.size = configInfo.sizeOfCollider;
		collider.center = configInfo.centerOfCollider;
	}
}
