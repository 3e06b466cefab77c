/*
 * Pickup that, in OnPowerUp, reports itself to GameManager, asks PowerUpManager to generate a
 * power-up, destroys its own GameObject and turns on the car's pickup effect.
 */
using UnityEngine;

public class PowerUpObject : CollidableObject {

    public Vector3 centerOffset;

    private CarEffectManager carEffectManager;

    public override void init() {
        base.init();

        objectType = ObjectType.PowerUp;
    }

    void Start() {
        carEffectManager = CarEffectManager.instance;
    }

    public override void Awake() {
        base.Awake();
    }

    public void OnPowerUp() {
        GameManager.instance.PowerUpCollision(this);
        PowerUpManager.instance.generatePowerUp();
        deactivate(true);

        carEffectManager.eatProps.SetActive(true);
    }
}
