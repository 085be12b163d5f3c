using UnityEngine;

/// <summary>
/// Spawns the Resources sound prefab once on Start and keeps no reference to it.
/// </summary>
public class dexplodeSound : MonoBehaviour {    

    void Start()
    {
        //Destroyed when done automatically, so needs nothing else done here too
        //Just spawns a sound
		Instantiate(Resources.Load("deathExplode Sound"));
    }
}
