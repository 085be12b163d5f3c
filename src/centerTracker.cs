using UnityEngine;
using UnityEngine.UI;

//Tracks the distance between two points and centers itself between them along the center of an axis

public class centerTracker : MonoBehaviour
{

	public           Transform      p1;//p1 is the first player
	public           Transform      p2;//p2 is the second player
	    
	public           Vector3        midpoint = new Vector3(0, 0, 0);//The midpoint is the point between the two positions of the players

	public           float          distance;//Distance is where I keep my distance
	public           float          xdistance;
	public           float          ydistance;
	
	public           float          xmax;//To keep it on stage
	public           float          xmin;//To keep it on stage
	public           float          ymax;//To keep it on stage
	public           float          ymin;//To keep it on stage
	
	public           bool           follow = true;//Has to follow both players
    
    private          Vector3        point1 = new Vector3(0, 0, 0);//point1 is a dynamic of p1
    private          Vector3        point2 = new Vector3(0, 0, 0);//point2 is a dynamic of p2

    /// <summary>
    /// If one player is missing, both points take the other player's position, so the distances
    /// drop to 0 and the midpoint sits on that player.
    /// </summary>
    private void FixedUpdate ()
    {        
		//Checks for p1 != null && sets it to dynamic, sets p2 to be anything that is != null for redundancy
		//Also checks to make sure both players are not null, if they are set follow to false and reset position
        if(p1 != null)
            point1 = p1.position;
        else if(p2 != null)
			point1 = p2.position;
        
        if(p2 != null)
            point2 = p2.position;
        else if(p1 != null)
            point2 = p1.position;

		// With neither player, both points go to zero and follow turns false, which makes the
		// camera ease back to its starting z.
		if(p1 == null && p2 == null)
		{
			point1 = Vector3.zero;
			point2 = Vector3.zero;
			follow = false;
		}else{
			follow = true;
		}
        
		//If x1 is greater than xmax, set it to xmax, if x1 is less than xmin, set it to xmin. Basically X and Y axis camera bounds
		if(point1.x > xmax)
		{
			point1.x =  xmax;
		}
		if(point1.x < xmin)
		{
			point1.x =  xmin;
		}
		
		//If x2 is greater than xmax, set it to xmax, if x2 is less than xmin, set it to xmin. Basically X and Y axis camera bounds
		if(point2.x > xmax)
		{
			point2.x =  xmax;
		}
		if(point2.x < xmin)
		{
			point2.x =  xmin;
		}
		
		//If y1 is greater than ymax, set it to ymax, if y1 is less than ymin, set it to ymin. Basically Z axis camera bounds
		if(point1.y > ymax)
		{
			point1.y =  ymax;
		}
		if(point1.y < ymin)
		{
			point1.y =  ymin;
		}
		
		//If y2 is greater than ymax, set it to ymax, if y2 is less than ymin, set it to ymin. Basically Z axis camera bounds
		if(point2.y > ymax)
		{
			point2.y =  ymax;
		}
		if(point2.y < ymin)
		{
			point2.y =  ymin;
		}
		
		//Find the midpoint between the points
        midpoint.x = (point1.x + point2.x) / 2;
		// Uses the clamped points, so a player beyond the bounds does not drag the center past
		// them; z is averaged without any clamp.
		midpoint.y = (point1.y + point2.y) / 2;
		midpoint.z = (point1.z + point2.z) / 2;
		
		// The lift only moves the center; the distances below come from the points and are
		// unaffected.
		midpoint.y = midpoint.y + 1;//Raise the height just a bit
        
		//Find the distance between points
		distance = Mathf.Sqrt(Mathf.Pow((point2.x - point1.x), 2) + Mathf.Pow((point2.y - point1.y), 2));
        // Per-axis spreads from the clamped points; cameraTracker divides these by its own maximum
        // distances to pick the zoom.
        xdistance = Mathf.Abs(point2.x - point1.x);
        ydistance = Mathf.Abs(point2.y - point1.y);        
        
		//Set the transform's position to that of the midpoint
        transform.position = midpoint;//Transform center is set to the midpoint
    }
	
	//Set the two targets individually
    private void setTarget1(Transform target)
    {
        // A null target is allowed; FixedUpdate then follows the other player.
        p1 = target;
    }

    private void setTarget2(Transform target)
    {
        p2 = target;
    }
}
