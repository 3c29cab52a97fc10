using UnityEngine;

/// <summary>
/// Keeps the camera on the player's X, so that border and tree pieces leave the view behind it.
/// </summary>
public class CameraScript : MonoBehaviour
{
    public PlayerScript player;

    void LateUpdate()
    {
        if(player.HasRagdoll())
        {
            Vector3 position = transform.position;
            position.x = player.GetPositionX();
            transform.position = position;
        }
    }
}
