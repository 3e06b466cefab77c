/*
 * A UI grid item component whose Awake attaches RefitClick to the refit button's click through
 * UIEventListener, after which Start calls SetAttribute once.
 */
using System;
using UnityEngine;
[Obsolete("will be delete!")]
public class RefitGridItem : MonoBehaviour {
    [HideInInspector]
    public AttributeType attributeType;
    [HideInInspector]
    public CarItem carItem;
    [HideInInspector]
    public PanelGarage panelGarage;
    [HideInInspector]
    public PayMessageBox payMessageBox;
    
    public UIButton refitButton;
    public UISprite refitType;
    public UILabel refitCost;
    public GameObject max;
    public UILabel attributeName;
    public UILabel attributeLevel;
    public UILabel attributeDesc;
    public UILabel attributeNum;
    public UISprite itemBG;

    void Awake()
    {
        InitEventListener();
    }

    private void InitEventListener()
    {
        // refitButton must be assigned in the inspector before Awake runs. Assigning onClick
        // replaces any handler already on that listener rather than adding to it.
        UIEventListener.Get(refitButton.gameObject).onClick = RefitClick;
    }

    private void RefitClick(GameObject go)
    {
        bool isEnoughGold = false;
        if (isEnoughGold)
        {
            SetAttribute();
        }
    }

    void Start () {
        SetAttribute();    
    }

    private void SetAttribute()
    {
    }
}
