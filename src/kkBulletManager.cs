/*
 * Moves its object along local z at 70 units per second (350/5 in integer division) and destroys
 * it once z passes 100.
 */
using UnityEngine;

public class kkBulletManager : MonoBehaviour
{
    // ReSharper disable once InconsistentNaming
    private Transform mTransform;
    float bulletSpeed = 350/5;
    void Awake()
    {
        mTransform = transform;
    }

    void Update()
    {
        Fire();
    }

    void Fire()
    {
        float newZ = mTransform.localPosition.z + bulletSpeed * Time.deltaTime;
        mTransform.localPosition = new Vector3(mTransform.localPosition.x, mTransform.localPosition.y, newZ);

        if (newZ > 100)
        {
            NGUITools.Destroy(gameObject);
        }
    }
}
