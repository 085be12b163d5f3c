/*
 * Sends KOed with player number pnum to the GameController-tagged object when this collider enters
 * a BlastWall trigger.
 */
using UnityEngine;

public class numRecord : MonoBehaviour {
    public int pnum;
    public Transform GC;

    private void Start(){
        GC = GameObject.FindGameObjectWithTag("GameController").transform;
    }

    void setPlayer (int num) {
        pnum = num;
    }

    void OnTriggerEnter (Collider other) {
        if (other.CompareTag("BlastWall")){
            if (GC != null){
                // DontRequireReceiver avoids an error if no KOed method exists.
                GC.SendMessage("KOed", pnum, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
