/*
 * Component holding one public integer, face, for other scripts to read.
 */
using UnityEngine;

public class pEdge : MonoBehaviour {
    public int face;
}
