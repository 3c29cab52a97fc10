/*
 * Holds references to each body part's object, rigidbody and sprite renderer, so PlayerScript can
 * reach the stomach, the rope anchors and the left-arm sprites directly. Collisions reported to it
 * through OnChildCollision are passed up to the parent object.
 */
using UnityEngine;

public class Ragdoll : MonoBehaviour
{
    public GameObject goHead, goChest,
                     goUpperArmRight, goLowerArmRight, goHandRight, goRopeAnchorRight,
                     goStomach, goPelvis,
                     goThighRight, goCalfRight, goFootRight,
                     goUpperArmLeft, goHandLeft, goRopeAnchorLeft, goLowerArmLeft,
                     goFootLeft,
                     goThighLeft, goCalfLeft;

    public Rigidbody2D rbHead, rbChest,
                         rbUpperArmRight,  rbLowerArmRight, rbHandRight, rbRopeAnchorRight,
                         rbStomach, rbPelvis,
                         rbThighRight, rbCalfRight, rbFootRight,
                         rbUpperArmLeft, rbHandLeft, rbRopeAnchorLeft, rbLowerArmLeft,
                         rbFootLeft,
                         rbThighLeft, rbCalfLeft;

    public SpriteRenderer srHead, srChest,
                         srUpperArmRight, srLowerArmRight, srHandRight,
                         srStomach, srPelvis,
                         srThighRight, srCalfRight, srFootRight,
                         srUpperArmLeft, srHandLeft, srLowerArmLeft,
                         srFootLeft,
                         srThighLeft, srCalfLeft;

	// Use this for initialization
	void Start ()
    {
	
	}

    // Update is called once per frame
    void Update()
    {

    }

    void OnChildCollision(CollisionInfo info)
    {
        // SendMessage calls RagdollCollided on the parent's components, so this needs a parent,
        // which PlayerScript.CreateRagdoll sets. By default it logs an error if no component there
        // has that method.
        gameObject.transform.parent.SendMessage("RagdollCollided", info);
    }
}
