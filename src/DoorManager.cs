/*
 * Starts both door animations by enabling their Animators when an object named "Collider" enters
 * the trigger.
 */
using UnityEngine;

public class DoorManager : MonoBehaviour
{
    public Animator DoorLeft;
    public Animator DoorRight;

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.name == "Collider")
        {
            DoorLeft.enabled = true;
            DoorRight.enabled = true;
        }
    }

}
