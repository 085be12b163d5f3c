using System.Collections;
using UnityEngine;

public class dmSource : MonoBehaviour {
    
    public ArrayList hitTransforms;
    
    void Start () {
        hitTransforms = new ArrayList();
    }
    
    public bool wasHit(Transform victim)
    {//Checks to see if a certain Transform was hit
        // TrimToSize makes Capacity equal Count, so the check below is an emptiness test; the scan
        // is linear until resetDamage clears the list.
        hitTransforms.TrimToSize();
        if(hitTransforms.Capacity > 0)
        {
            foreach(Object hitTransform in hitTransforms)
            {//For everything that was hit
                if(hitTransform == victim)
                {//If this transform was hit, return true and get out
                    return true;
                }
            }
        }//If this object has been hit

        return false;
    }
    
    void resetDamage()
    {
        hitTransforms = new ArrayList();
    }
}
