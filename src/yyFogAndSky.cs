/*
 * Applies fog and skybox settings from a yyFogAndSkySetting through a static entry point that
 * reaches the single live instance. The first setting is applied at once. Later settings with fog
 * enabled start a timed fade, during which Update moves the fog values toward the target and snaps
 * to them when the time runs out. The sky texture is always swapped immediately.
 */
using UnityEngine;

public class yyFogAndSky : MonoBehaviour 
{
	private static yyFogAndSky instance;

	public float fadeInSpeed = 2;
	private bool bHasSetted;
	private yyFogAndSkySetting toSetting;
	private float timeRemaider;

	void Awake()
	{
		// The most recently awakened instance receives UpdateSetting calls; OnDestroy clears it so
		// they become no-ops.
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}

	void Start () 
	{
	
	}

	/// <summary>
	/// 逐渐插值到新的值上去
	/// </summary>
	void Update () 
	{
		// Runs only while enabled; UpdateSettingImpl enables it for one fade and disables it for
		// a setting without fog, and it disables itself when time runs out.
		timeRemaider -= Time.deltaTime;
		if(timeRemaider <= 0)
		{
			if(toSetting != null)
			{
				UpdateSettingImm(toSetting);
			}
			this.enabled = false;
		}
		else
		{
			// Each frame covers fadeInSpeed × deltaTime of the remaining gap: at speed 2 and 60
			// fps, about 3.3% per frame. The values approach the target without reaching it, which
			// is why the timeout above snaps to it.
			RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, toSetting.fogColor, fadeInSpeed * Time.deltaTime);
			RenderSettings.fogDensity = Mathf.Lerp(RenderSettings.fogDensity, toSetting.fogDensity, fadeInSpeed * Time.deltaTime);
			RenderSettings.fogStartDistance = Mathf.Lerp(RenderSettings.fogStartDistance, toSetting.fogStartDistance, fadeInSpeed * Time.deltaTime);
			RenderSettings.fogEndDistance = Mathf.Lerp(RenderSettings.fogEndDistance, toSetting.fogEndDistance, fadeInSpeed * Time.deltaTime);
		}
	}

	/// <summary>
	/// 更新天空盒的贴图
	/// </summary>
	private void UpdateSkyTex(Texture2D skyTex)
	{
		if(skyTex == null)
		{
			return;
		}

		var render = this.gameObject.renderer;
		if(render == null)
		{
			return;
		}

		var mat = render.material;
		if(mat == null)
		{
			return;
		}
		
		// Writes to the renderer's material instance, so only this object's skybox material
		// changes.
		mat.SetTexture("_MainTex", skyTex);
	}

	private void UpdateSettingImm(yyFogAndSkySetting newSetting)
	{
		RenderSettings.fog = newSetting.fogEnable;
		RenderSettings.fogColor = newSetting.fogColor;
		RenderSettings.fogDensity = newSetting.fogDensity;
		RenderSettings.fogStartDistance = newSetting.fogStartDistance;
		RenderSettings.fogEndDistance = newSetting.fogEndDistance;
	}

	private void UpdateSettingImpl(yyFogAndSkySetting newSetting)
	{
		if(newSetting == null)
		{
			return;
		}

		UpdateSkyTex(newSetting.skyTex);

		// 如果还没有设置，则直接更新一次，然后以后应用渐变
		if(!bHasSetted)
		{
			UpdateSettingImm(newSetting);
			bHasSetted = true;
		}
		else
		{
			RenderSettings.fog = newSetting.fogEnable;
			if(newSetting.fogEnable)
			{
				toSetting = newSetting;
				// The fade lasts 2 / fadeInSpeed seconds: 1 second at the default speed of 2.
				timeRemaider = 2 / fadeInSpeed;
				this.enabled = true;
			}
			else
			{
				// Stops any fade in progress, leaving the remaining fog values where they were.
				this.enabled = false;
			}
		}
	}

	public static void UpdateSetting(yyFogAndSkySetting newSetting)
	{
		if(yyFogAndSky.instance != null)
		{
			yyFogAndSky.instance.UpdateSettingImpl(newSetting);
		}
	}
}
