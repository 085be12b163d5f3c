using UnityEngine;

public class endSound : MonoBehaviour {

    AudioSource aus;

    void Start()
    {
        aus    =  GetComponent<AudioSource>();
    }

    /// <summary>
    /// Removes the whole object once the source stops, including a source that never starts
    /// playing.
    /// </summary>
    void FixedUpdate()
    {
        if(!aus.isPlaying)
        {//When you are done, delete yourself
            Destroy(gameObject);
        }
    }
}
