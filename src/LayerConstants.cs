using UnityEngine;

/// <summary>
/// Layer ids of the race colliders: the player's collision, pickup and near-miss boxes, the NPC
/// cars and the bullets.
/// </summary>
public static class LayerConstants
{
    public static readonly int LayerId_UserCarColl = LayerMask.NameToLayer("UserCarColl");
    public static readonly int LayerId_UserCarPick = LayerMask.NameToLayer("UserCarPick");
    public static readonly int LayerId_UserCarThrill = LayerMask.NameToLayer("UserCarThrill");
    public static readonly int LayerId_NpcCar = LayerMask.NameToLayer("NpcCar");
    public static readonly int LayerId_Bullet = LayerMask.NameToLayer("Bullet");
}
