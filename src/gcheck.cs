using UnityEngine;
using UnityEngine.UI;

//Generic child script used by all players to check for floor collisions

public class gcheck : MonoBehaviour
{
	bool         floored;
	bool         fcheck;
	bool         oneFloor;
	Collider     fcollider;

	int          startTimer = 2;
    
    /// <summary>
    /// Contacts only set flags here; they are reported in the next FixedUpdate and then cleared, so
    /// a step without contact reports false.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if(other.CompareTag("Floor") || other.CompareTag("OneWay"))
        {
			floored  = true;//Actually relays a finding but following mechanics and contextual stuff handles combing through issues
			if(other.CompareTag("OneWay"))
            {
				oneFloor = true;
				fcollider = other;
			}
        }        

		if(other.CompareTag("Respawn"))
		{//Triggers on the spawn platforms only giving you control of the character when you land on it
			spPlatform spp = other.GetComponent<spPlatform>();
			// A spawn platform counts as floor only for the character it spawned.
			if(spp.spCharacter == transform.root){
				floored = true;
			}
		}
		
    }

    void FixedUpdate()
    {
		fcheck = floored;
		// Reports floored for the first two steps, before any trigger has fired.
		if(startTimer > 0)
		{
			startTimer--;
			fcheck = true;
		}

        // Sent without DontRequireReceiver, so a root with no floor receiver logs an error each
        // step.
        transform.root.BroadcastMessage("floor", fcheck);

        if(oneFloor)
		{//Output the info side specific collision to the parent
			SendMessageUpwards("oneFloor", fcollider, SendMessageOptions.DontRequireReceiver);
		}

        GetComponent<Rigidbody>().detectCollisions = true;//Keep collision detection enabled on this object's rigidbody

		floored  = false;//Reset all flags to original
		oneFloor = false;
    }
}
