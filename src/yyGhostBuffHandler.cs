/*
 * Swaps the player vehicle's renderers to a ghost material while an invisible-state buff is
 * active, then restores them. Shortly after start, the original shared materials of each renderer
 * are recorded. Each frame, Update polls the buff manager and acts only when the buff's presence
 * differs from inGhostMode, toggling the car's box collider along with the materials. While in
 * ghost mode, the ghost material's add colour and texture offset are animated from the buff's
 * remaining time.
 */
using UnityEngine;

public class yyGhostBuffHandler : yyBuffHandler 
{
	public Material ghostMaterial;

	struct MaterialRecord
	{
		public Renderer		renderer;
		public Material[]	materials;
	};
	/// <summary>
	/// Holds one entry per renderer under the animated mesh, with the material array it had before
	/// any swap; it is null when no renderer was found.
	/// </summary>
	MaterialRecord[] records;
	Vector2 matTexoffset;
	Color matAddColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
	bool inGhostMode = false;
	BoxCollider mCollider;
	
	// Use this for initialization
	override protected void Start () 
	{
		// Recording waits 0.1 seconds; if no player vehicle exists by then, records stays null and
		// the swap and restore methods do nothing.
		Invoke("RecordMaterialsOnStart", 0.1f);
	}
	
	void RecordMaterialsOnStart()
	{
		if(yyPlayerVehicle.instance)
		{
			RecordOriginMaterials(yyPlayerVehicle.instance.mMeshWithAnimTrans);
		}
	}

	void RecordOriginMaterials(Transform parent)
	{
		Renderer[] rs = null;
		if (parent != null)
		{
			rs = parent.GetComponentsInChildren<Renderer>();
		}

		if (rs == null || rs.Length <= 0)
		{
			records = null;
			return;
		}

		records = new MaterialRecord[rs.Length];
		for(int i = 0; i < rs.Length; i++)
		{
			records[i].renderer  = rs[i];
			records[i].materials = rs[i].sharedMaterials;
		}
	}

	void ApplyGhostMaterial()
	{
		if (records == null || ghostMaterial == null)
			return;
		
		for(int i = 0; i < records.Length; i++)
		{
			if(records[i].renderer == null || records[i].materials == null || records[i].materials.Length <= 0)
				continue;
			
			// A new array of the same slot count is assigned because sharedMaterials is replaced
			// whole; a renderer with 3 materials gets 3 ghost slots.
			Material[] materials = new Material[records[i].materials.Length];
			for(int j = 0; j < materials.Length; j++)
			{
				materials[j] = ghostMaterial;
			}
			
			records[i].renderer.sharedMaterials = materials;
		}
	}
	
	void RestoreOriginMaterials()
	{
		if (records == null)
			return;
		
		for(int i = 0; i < records.Length; i++)
		{
			if(records[i].renderer != null && records[i].materials != null)
				records[i].renderer.sharedMaterials = records[i].materials;
		}
	}
	
	void ApplyMaterialProperty()
	{
		if(buffItemRef == null || ghostMaterial == null)
			return;
			
		float matAddProp = 0.0f;
		// The tint ramps up over the buff's last 4 seconds: with 1 s left, (4 - 1) / 4 = 0.75,
		// times 40/255 gives about 0.118 for green and blue. Above 4 s it stays 0.
		if(buffItemRef.timeRemainder < 4.0f)
		{
			matAddProp = (4.0f - buffItemRef.timeRemainder) / 4.0f;
		}
		matAddProp = matAddProp * 40.0f / 255.0f;
		matAddColor.g = matAddProp;
		matAddColor.b = matAddProp;
		ghostMaterial.SetColor("_AddColor", matAddColor);
		
		// The vertical offset scrolls down at 6.5 units per second and holds once it reaches -1.
		matTexoffset.y -= Time.deltaTime * 6.5f;
		if(matTexoffset.y < -1.0f)
			matTexoffset.y = -1.0f;
		ghostMaterial.SetTextureOffset("_MainTex", matTexoffset);
	}

	void UpdateInGhostMode()
	{
		yyBuffItem item = null;
		
		if(yyBuffManager.instance)
			item = yyBuffManager.instance.FindItemOfType(EBuffType.BT_InInvisibleState);

		// Leaving ghost mode adds a 0.2-second explosion-state buff, puts the recorded materials
		// back and re-enables the collider. Entering it stores the buff for the timing in
		// ApplyMaterialProperty, swaps the materials and disables the collider found at that
		// moment.
		if (item == null && inGhostMode)
		{
			yyBuffManager.instance.AddBufferByType(EBuffType.BT_InExplosionState, 0.2f, 0, EBuffClass.BC_Buff);
			RestoreOriginMaterials();
			
			buffItemRef = null;
			inGhostMode = false;
			
			mCollider.enabled = true;
		}
		else if(item != null && !inGhostMode)
		{
			buffItemRef = item;
			inGhostMode = true;
			ApplyGhostMaterial();
			FindBoxCollider();
			mCollider.enabled = false;
			PlaySoundEffect();
		}
	}

	void PlaySoundEffect()
	{
		yyAudioManager.PlaySoundEffect(ESoundEffectType.ESET_EAT_GHOST, 1.0f);
		yyAudioManager.PlayVoice(EVoiceType.EVT_GHOST, 1.0f);
	}

	/// <summary>
	/// Looks up the collider at Colliders/UserCarColl under the vehicle resource transform and
	/// keeps it in mCollider so the exit branch can re-enable it.
	/// </summary>
	void FindBoxCollider()
	{
		yyPlayerVehicle player = yyPlayerVehicle.instance;
		
		Transform vehicleParent  = player.mVehicleResTrans;
		Transform collidersParent = null;
		
		if(vehicleParent != null)
			collidersParent = vehicleParent.Find("Colliders/UserCarColl");
		
		mCollider = collidersParent.GetComponent<BoxCollider>();
	}

	// Update is called once per frame
	override protected void Update () 
	{
		UpdateInGhostMode();

		// UpdateInGhostMode runs first, so the material animation starts on the same frame the
		// mode is entered.
		if (inGhostMode)
		{
			ApplyMaterialProperty();
		}
	}
	
	void OnApplicationQuit()
	{
		// Resets the colour and offset changed during ghost mode to zero when the application
		// quits.
		if(ghostMaterial != null)
		{
			ghostMaterial.SetColor("_AddColor", new Color(0.0f, 0.0f, 0.0f, 0.0f));
			ghostMaterial.SetTextureOffset("_MainTex", Vector2.zero);
		}
	}
}
