/*
 * Drives a two-segment energy gauge whose value lives in AngryInfo.curAngry, in the range 0 to 1.
 * Each frame, Update adds fill; SetBarPos clamps the value, moves the segment textures and stores
 * it; changeColor tints the segments; and the stored value becomes whole charges of 0.3 in
 * AngryInfo.curAngryNum. InitEnergyData must run first because the other methods use the materials
 * it collects.
 */
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
    public static EnergyBar instance;
    
    private bool isInit = false;

    private float fillTime = 30f;
    
    private bool isEnergyFull = false;
    
    public Color initialColor;
    public Color finalColor;
    public Color fullColor;

    public Renderer outCircle;
    public Renderer[] renders;

    private int sections;
    private Material circleMat;
    private Material[] mats;


    public void Awake()
    {
        instance = this;
    }

    void Start()
    {
        InitEnergyData();
    }
    
    void Update()
    {
        // Fills at 1/30 per second, so an empty gauge takes 30 s to fill; SetBarPos stores it.
        SetBarPos(AngryInfo.curAngry + Time.deltaTime/fillTime);
        
        changeColor();
     
        // Integer division into charges: 0.65 gives 2, and 0.29 gives 0.
        AngryInfo.curAngryNum = (int)(AngryInfo.curAngry / 0.3f);
    }

    void InitEnergyData()
    {	
        // Renderer.material returns a per-renderer copy, so color and offset changes stay on this
        // gauge.
        circleMat = outCircle.material;
        circleMat.SetColor("_Color", initialColor);

        mats = new Material[renders.Length];
        for (int i = 0; i < renders.Length; i++)
        {
            mats[i] = renders[i].material;
        }
        
        SetBarPos(0.001f);
        isInit = true;
    }

    public void ClearColor()
    {
        if (isInit)
        {
            mats[1].SetTextureOffset("_MainTex", new Vector2(0.5f, 0));
            mats[1].SetColor("_Color", initialColor);
            mats[0].SetTextureOffset("_MainTex", new Vector2(0.5f, 0));
            mats[0].SetColor("_Color", initialColor);

            circleMat.SetColor("_Color", initialColor);
        }
    }
    public void SetFullColor()
    {
        if (isInit)
        {
            mats[0].SetColor("_Color", fullColor);
            mats[1].SetColor("_Color", fullColor);
        }
    }

    /// <summary>
    /// Segment 0 covers 0–0.3 and segment 1 covers 0.3–1. The fill within a segment maps to a
    /// texture offset from 0.5 (empty) to 0 (full). For 0.65, secOffset is 0.35 / 0.7 = 0.5, so
    /// segment 1 gets 0.25.
    /// </summary>
    public void SetBarPos(float offset)
    {
        offset = Mathf.Clamp01(offset);
        if (offset <= 0.01)
        {
            ClearColor();
        }
        int index;
        float secOffset = 0;
        if (offset >= 0.3f)
        {
            index = 1;
            secOffset = (offset - 0.3f) / (1f - 0.3f);
        }
        else
        {
            secOffset = offset / 0.3f;
            index = 0;
        }
        mats[index].SetTextureOffset("_MainTex", new Vector2(0.5f - secOffset / 2, 0));
        

        // These crossings compare the previous stored value with the new one, which is why
        // curAngry is assigned only at the end. Rising past 0.3 fills segment 0, and falling below
        // it empties segment 1.
        if (AngryInfo.curAngry < 0.3f && offset >= 0.3f)
        {
            mats[0].SetTextureOffset("_MainTex", new Vector2(0, 0));

        }
        if (AngryInfo.curAngry < 0.6f && offset >= 0.6f)
        {
        }
        if (AngryInfo.curAngry >= 0.3f && offset < 0.3f)
        {
            mats[1].SetTextureOffset("_MainTex", new Vector2(0.5f, 0));
            circleMat.SetColor("_Color", initialColor);
        }
        AngryInfo.curAngry = offset;
    }

    public void changeColor()
    {
        if(AngryInfo.curAngry >= 0.3f)
        {
            mats[1].SetColor("_Color", finalColor);
        }
        else
        {
            mats[1].SetTextureOffset("_MainTex", new Vector2(0.5f, 0));
            mats[1].SetColor("_Color", initialColor);
        }
        
        if(AngryInfo.curAngry >= 1f)
        {
            SetFullColor();
        }
    }

    /// <summary>
    /// Only true acts: both segments are shown full, and SetFullColor runs 0.4 s later through
    /// Invoke, which finds it by name.
    /// </summary>
    public bool EnergyFull
    {
        set { 
            if (value)
            {
                mats[0].SetTextureOffset("_MainTex", new Vector2(0, 0));
                mats[1].SetTextureOffset("_MainTex", new Vector2(0, 0));

                circleMat.SetColor("_Color", finalColor);
                Invoke("SetFullColor", 0.4f);
            }
        }
    }

    public void ShowEnergyBar(bool bShow)
    {
        if (isInit)
        {
            gameObject.SetActive(bShow);
            resetScale();

            if (AngryInfo.curAngry < 0.3f)
            {
                ClearColor();
            }
            else if(bShow)
            {
                EnergyFull = isEnergyFull;
            }

            if (isEnergyFull)
            {
                SetFullColor();
            }
        }
    }

    private void resetScale()
    {
        for (int i = 0; i < sections; i++)
        {
            renders[i].transform.localScale = Vector3.one;
        }
    }
}
