/*
 * Sets its label to showText at Start when the label exists and the text is not blank; CheckEnable
 * destroys the object.
 */
using System;
using UnityEngine;
public class UIPowerTipEffect : MonoBehaviour
{
    public UILabel contenLabel;
        
    public string showText;

    void Start()
    {
        if (contenLabel != null && !StringHelper.IsBlank(showText))
        {
            contenLabel.text = showText;
        }
        else{
        }
    }
    
    public void CheckEnable()
    {
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
