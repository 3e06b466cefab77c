/*
 * Each frame, removes its GameObject once AngryInfo.curAngryNum drops below angryNumber. With
 * angryNumber 2, a count of 1 removes it and a count of 2 keeps it.
 */
using UnityEngine;
[AddComponentMenu("Syvelix/怒气小于多少时销毁")]
public class DeactiveAngryNumber : MonoBehaviour
{
    [Range(0, 3)]
    public int angryNumber;
    public bool isDestory;
    void Update()
    {
        if (angryNumber > AngryInfo.curAngryNum)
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
