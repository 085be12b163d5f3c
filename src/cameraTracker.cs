using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each physics step moves toward mid at 10 units per second and sets z from whichever axis's
/// spread is the larger share of its maximum distance.
/// </summary>
public class cameraTracker : MonoBehaviour
{
	//I like how this is all on different lines
	public           Transform      mid;
	
	public           Vector3        pos;
	public           Vector3        origin;
	public           float          zmin;//Minimum zoomout distance
	public           float          zmax;//Maximum zoomin distance
	public           float          totz;//Total z distance from minz to maxz
	
	public           float          dist;//Distance dynamic
	public           float          xdist;
	public           float          ydist;
	
	public           float          maxcDist;//Maximum distance used for the current axis
	public           float          xmaxDist;//Used to set the scale for how far out the camera should be
	public           float          ymaxDist;//Used to set the scale for how far out the camera should be vertically

	private          float          zrate;
    
    // Use this for initialization
    void Start ()
	{
		pos      = transform.position;
		origin   = pos;
		zmin     = origin.z;
		// Span of the zoom range, e.g. start z -20 and zmax -8 give totz 12.
		totz     = Mathf.Abs(zmin-zmax);
		zrate    = 10f;
		maxcDist = xmaxDist;//The first move comes before zoom() has picked an axis
	}

	void FixedUpdate()
	{
		Vector3 midpos  = mid.transform.position;//Where, for some reason, you have to save the position as a variable and can only then editr the index to get the corresponding values

		// dist and maxcDist here are the values from the previous step's zoom(), which runs after
		// this move.
		pos = Vector3.MoveTowards(pos, new Vector3(midpos.x, midpos.y+(dist/maxcDist), pos.z), Time.fixedDeltaTime*10);//Modify x and z as desired
        zoom();
        transform.position = pos;
	}

	void zoom()
	{
		centerTracker ct = mid.GetComponent<centerTracker>();
		
		if(ct != null)
		{
			if(ct.follow)
			{
				dist   = ct.distance;//Grab the distance
				
				xdist  = ct.xdistance;
				ydist  = ct.ydistance;
				
				float xScale  = xdist / xmaxDist;
				float yScale  = ydist / ymaxDist;	
				
				// Chooses the tighter axis, e.g. xdist 6 of xmaxDist 12 (0.5) beats ydist 2 of
				// ymaxDist 8 (0.25).
				if(xScale > yScale)
				{
					dist     = xdist;
					maxcDist = xmaxDist;
				}
				else
				{
					dist     = ydist;
					maxcDist = ymaxDist;
				}
				
				// Target z runs from totz+zmax-5 at ratio 0 to zmax-5 at ratio 1, e.g. totz 12,
				// zmax -8 and ratio 0.5 give -7.
				pos.z = Mathf.MoveTowards(pos.z, totz*(1-(dist/maxcDist))+zmax-5, Time.fixedDeltaTime*zrate);
				
				// These pull z by one more step toward the limit it passed.
				if(pos.z < zmin)
				{
					pos.z = Mathf.MoveTowards(pos.z, zmin, Time.fixedDeltaTime*zrate);
				}
				else if(pos.z > zmax)
				{
					pos.z = Mathf.MoveTowards(pos.z, zmax, Time.fixedDeltaTime*zrate);
				}
			}
			else
			{
				// With no player followed, eases back out to the starting z.
				pos.z = Mathf.MoveTowards(pos.z, zmin, Time.fixedDeltaTime*zrate);
			}
		}
	}
}
