/*
 * Disables collision between the parent's collider and any OneWay collider while it overlaps this
 * trigger, restoring it on exit.
 */
using UnityEngine;

public class pcheck : MonoBehaviour {

    void OnTriggerEnter (Collider other) {
        if (other.CompareTag("OneWay")){
            Physics.IgnoreCollision(transform.parent.collider, other);
        }
    }

    void OnTriggerExit (Collider other){
        if (other.CompareTag("OneWay")){
            Physics.IgnoreCollision(transform.parent.collider, other, false);
        }
    }
}
