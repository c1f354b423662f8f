using UnityEngine;

public class ObstacleTrigger : MonoBehaviour
{
    private Rigidbody rigidbody;
    private Collider trigger;
    private void Awake()
    {
        rigidbody = GetComponent<Rigidbody>();

        Collider[] colliders = GetComponents<Collider>();
        
        for (int i = 0; i < colliders.Length; i++)
        {
            // Uses the first trigger collider; without one, trigger stays null and the enter
            // handler throws.
            if (colliders[i].isTrigger)
            {
                trigger = colliders[i];
                break;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") || other.CompareTag("Enemy"))
        {
            trigger.enabled = false;
            rigidbody.isKinematic = false;
        }
        else if (other.CompareTag("Obstacle"))
        {
            // Touching a still-kinematic obstacle removes this one, so overlapping placements do
            // not both stay; the removed one stops counting as kinematic, so the other remains.
            if (other.GetComponent<Rigidbody>().isKinematic)
            {
                rigidbody.isKinematic = false;
                Destroy(gameObject);
            }
            else
            {
                rigidbody.isKinematic = false;
                trigger.enabled = false;
            }
        }
    }
}
