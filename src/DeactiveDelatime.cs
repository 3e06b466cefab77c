/*
 * Adds up frame time from the first update and, once the total reaches delaTime seconds, destroys
 * or deactivates its GameObject. A delaTime of 0 acts on the first frame.
 */
using UnityEngine;

[AddComponentMenu("Syvelix/延时销毁")]
public class DeactiveDelatime : MonoBehaviour
{
    public float delaTime;
    private float totalTime;
    public bool isDestory;
    void Update()
    {
        totalTime += Time.deltaTime;
        if (totalTime >= delaTime)
        {
            if (isDestory)
            {
                Destroy(gameObject);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
