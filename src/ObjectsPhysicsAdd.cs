/*
 * Knocks loose street objects that this body hits. On a contact with a collider on the Street
 * layer, that object leaves the layer, gets a rigidbody of mass 30 if it has none, becomes
 * non-kinematic and is pushed along this body's velocity.
 */
using UnityEngine;

//add Physic for Objects, such as humans and something else
public class ObjectsPhysicsAdd : MonoBehaviour
{
    private PlayerController player;
    private Rigidbody selfRigidbody;
    private Transform selfTransform;
    private Collider otherC;
    private Rigidbody newRigidbody;
    private float forceModificator = 1;
    private int rewardForHuman = 3;
    private int rewardForCar = 8;
    private void Start()
    {


        player = GameController.instance.player;
        selfRigidbody = GetComponent<Rigidbody>();
        selfTransform = GetComponent<Transform>();
    }
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.contacts.Length > 0)
        {
            otherC = collision.contacts[0].otherCollider;
            if (otherC.gameObject.layer == LayerMask.NameToLayer("Street"))
            {
                // Moving the object to layer 0 stops later hits from matching Street, so each
                // object is handled once.
                otherC.gameObject.layer = 0;
                if (!otherC.gameObject.GetComponent<Rigidbody>())
                {
                    newRigidbody = otherC.gameObject.AddComponent<Rigidbody>();
                    newRigidbody.mass = 30;
                }
                else
                {
                    newRigidbody = otherC.gameObject.GetComponent<Rigidbody>();
                }
                newRigidbody.isKinematic = false;
                newRigidbody.AddForce(selfRigidbody.velocity * forceModificator);
            }
        }
    }
    /// <summary>
    /// Maps a name to a figure index from 0 to 7 by the first match, or -1. Contains is
    /// case-sensitive, so Woman1 is not caught by the Man1 test.
    /// </summary>
    private int CheckRagdoll(string name)
    {
        if (name.Contains("Man1"))
        {
            return 0;
        }
        if (name.Contains("Man2"))
        {
            return 1;
        }
        if (name.Contains("Man3"))
        {
            return 2;
        }
        if (name.Contains("Man4"))
        {
            return 3;
        }
        if (name.Contains("Woman1"))
        {
            return 4;
        }
        if (name.Contains("Woman2"))
        {
            return 5;
        }
        if (name.Contains("Woman3"))
        {
            return 6;
        }
        if (name.Contains("Woman4"))
        {
            return 7;
        }
        return -1;
    }

}
