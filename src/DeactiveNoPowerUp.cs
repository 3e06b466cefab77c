/*
 * On every physics step, removes its GameObject when powerUpManager reports no power-up of
 * powerType, or reports one whose costTime is at most leftTime.
 */
using UnityEngine;

[AddComponentMenu("Syvelix/没有道具时销毁")]
public class DeactiveNoPowerUp : MonoBehaviour
{
    public PowerType powerType;
    public bool isDestory;
    public float leftTime;
    private PowerUpManager powerUpManager;
    // Use this for initialization
    void Start()
    {
        powerUpManager = PowerUpManager.instance;
    }

    void FixedUpdate()
    {
        if (powerUpManager.hasPowerUp(powerType))
        {
            if (powerUpManager.getPowerUp(powerType).costTime <= leftTime)
            {
                if (isDestory)
                {
                    Destroy(gameObject);
                }

                // Destroy takes effect only at the end of the frame, so with isDestory set the
                // object is also deactivated right away.
                gameObject.SetActive(false);
            }
        }
        else
        {
            if (isDestory)
            {
                Destroy(gameObject);
            }
            gameObject.SetActive(false);
        }
    }
}
