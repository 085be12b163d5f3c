/*
 * Spins the object steadily, adding rotInterval degrees per second to its starting Euler angles
 * every frame.
 */
using UnityEngine;

public class gearRotations : MonoBehaviour {
    
    public           Vector3        rotInterval;
    /// <summary>
    /// Running angle total, written to the transform each frame and never read back from it.
    /// </summary>
    private          Vector3        rot;
    
    
    // Use this for initialization
    void Start ()
	{
        rot = transform.eulerAngles;
	}	
    
    void Update ()
	{
        rot = rot+(rotInterval*Time.deltaTime);
        transform.eulerAngles = rot;
	}
}
