/*
 * On Awake, destroys its GameObject only if isDestory is set.
 */
using UnityEngine;

public class DestoryAwake : MonoBehaviour
{
	public bool isDestory;
	void Awake()
	{
		if (isDestory) {
			Destroy(gameObject);
		}
	}
}
