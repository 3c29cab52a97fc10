using UnityEngine;

/// <summary>
/// A ragdoll part's collision: the part that was hit and the object it hit.
/// </summary>
public class CollisionInfo
{
    public Collision2D collision;
    public GameObject selfObject;
    public GameObject otherObject;
}
