/*
 * One VIP benefit icon: Init hides it when num is 0, and a click hands its position and text to
 * ContentVip's panel.
 */
using UnityEngine;


public class VipIconItem : MonoBehaviour {
    public  double  num;
    public string vipPower;
	// Use this for initialization
	void Start () 
    {
	
	}

    public  void Init()
    {
        if (0 == num)
        {
            this.gameObject.SetActive(false); 
        }
    }
	
	public void OnClick()
    {
        ContentVip.instance.ShowPanelExp(transform.position, vipPower);
    }
}
