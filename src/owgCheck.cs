/*
 * Passes any overlapped OneWay collider to fastfallCheck on this object and its parents.
 */
using UnityEngine;

public class owgCheck : MonoBehaviour {

    void OnTriggerStay(Collider other){
        if (other.CompareTag("OneWay")){
            SendMessageUpwards("fastfallCheck", other);
        }
    }
}
