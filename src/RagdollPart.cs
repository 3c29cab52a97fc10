using UnityEngine;

/// <summary>
/// On every body part of the ragdoll: hands each collision to the ragdoll's OnChildCollision.
/// </summary>
public class RagdollPart : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collision)
    {
        CollisionInfo info = new CollisionInfo();
        info.collision = collision;
        info.selfObject = gameObject;
        info.otherObject = collision.gameObject;

        transform.parent.SendMessage("OnChildCollision", info);
    }
}
