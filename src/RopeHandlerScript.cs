/*
 * Ties the player's bodies to a holder object with DistanceJoint2D components and mirrors them
 * with a verlet rope, which also answers the queries for angle, length, stretch and activity.
 * createRope moves the holder to the requested x at the y master's height, measures one distance
 * and gives each new joint that length. DestroyRope removes every joint from the holder together
 * with the verlet rope.
 */
using UnityEngine;

public class RopeHandlerScript : MonoBehaviour
{
    public GameEngineVerletRope verletRopeScript;

    [Tooltip("The object the rope will be attached to")]
    public GameObject holderObject;
    [Tooltip("The object to which Y position the holder will be moved")]
    public GameObject yMasterObject;

    public RopeHandlerScript()
    {
    }

    // connect ragdoll arm and hip
    // create distance joint from holderObject to the arm

    public void createRope(float desiredHolderX, Rigidbody2D playerHandRight, Rigidbody2D playerHandLeft)
    {
        // Removes a joint left on the holder before the new ones are added.
        Destroy(holderObject.GetComponent<DistanceJoint2D>());

        holderObject.transform.position = new Vector2(desiredHolderX, yMasterObject.transform.position.y);

        float distance = Defs.NO_VALUE;

        // attach right arm
        if(playerHandRight != null)
        {
            DistanceJoint2D rightDJ = holderObject.AddComponent<DistanceJoint2D>();
            rightDJ.connectedBody = playerHandRight;
            // The length is measured to the right body when there is one and reused for the left
            // joint, so both hang at the same distance. With maxDistanceOnly false, the joint
            // holds that length fixed instead of only capping it.
            distance = Vector2.Distance(holderObject.gameObject.transform.position, playerHandRight.gameObject.transform.position);
            rightDJ.distance = distance;
            rightDJ.maxDistanceOnly = false;
        }

        // attach left arm
        if (playerHandLeft != null)
        {
            DistanceJoint2D leftDJ = holderObject.AddComponent<DistanceJoint2D>();
            leftDJ.connectedBody = playerHandLeft;
            if (distance == Defs.NO_VALUE)
            {
                distance = Vector2.Distance(holderObject.gameObject.transform.position, playerHandLeft.gameObject.transform.position);
            }
            leftDJ.distance = distance;
            leftDJ.maxDistanceOnly = false;
        }

        // The verlet rope runs to the right hand, or to the left one when there is no right hand.
        if (distance != Defs.NO_VALUE)
        {
            // When neither body is given, distance stays at NO_VALUE and no verlet rope is
            // created.
            verletRopeScript.createRope(holderObject.GetComponent<Rigidbody2D>(), playerHandRight != null ? playerHandRight : playerHandLeft, false, 1, 0);
        }
    }

    public Vector2 GetHolderObjectPosition()
    {
        return holderObject.gameObject.transform.position;
    }

    /// <summary>
    /// Attaches a single body to the given holder at its current distance; holderObject is neither
    /// moved nor used here.
    /// </summary>
    public void createRope(GameObject holder, Rigidbody2D attacher)
    {
        Destroy(holder.GetComponent<DistanceJoint2D>());

        float distance = Defs.NO_VALUE;

        DistanceJoint2D thisJoint = holder.AddComponent<DistanceJoint2D>();
        thisJoint.connectedBody = attacher;
        thisJoint.distance = Vector2.Distance(holder.gameObject.transform.position, attacher.gameObject.transform.position);
        thisJoint.maxDistanceOnly = false;

        verletRopeScript.createRope(holder.GetComponent<Rigidbody2D>(), attacher, false, 1, 0);
    }

    public void DestroyRope()
    {
        // All joints on holderObject are removed, not only the first one.
        DistanceJoint2D[] djs = holderObject.GetComponents<DistanceJoint2D>();
        foreach(var dj in djs)
        {
            Destroy(dj);
        }

        verletRopeScript.destroyRope();
    }

    public bool IsRopeActive()
    {
        return verletRopeScript.IsRopeActive();
    }

    public float GetRopeAngle()
    {
        return verletRopeScript.getAngle();
    }

    public float GetLength()
    {
        return verletRopeScript.GetLength();
    }

    public float GetStretchOverlength()
    {
        return verletRopeScript.GetStretchOverlength();
    }
}
