/*
 * Spins a loading sprite in steps, turning it 45 degrees about z each time the accumulated frame
 * time reaches perSpeed seconds.
 */
using UnityEngine;

public class PanelLoad : MonoBehaviour {
	public GameObject roateSprite;
	public float perSpeed;
	float costTime;
	Transform roateTrans;

	void Start ()
	{
		roateTrans = roateSprite.transform;
	}

	void Update ()
	{
		this.costTime += Time.deltaTime;
		if (costTime < perSpeed)
			return;
		// Resetting to zero drops any overshoot past perSpeed.
		costTime = 0;
		roateTrans.Rotate (new Vector3(0, 0, -45));
	}

	public void Show()
	{
		gameObject.SetActive (true);
	}

	public void Hide()
	{
		gameObject.SetActive (false);
	}
}
