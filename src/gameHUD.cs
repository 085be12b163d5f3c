using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Per-player arrays hold four slots indexed 0-3, while hit, KOed and reSpawned take player numbers
/// 1-4. State changes in FixedUpdate and drawing happens in OnGUI.
/// </summary>
public class gameHUD : MonoBehaviour {

    public Font        sFont;//Small font
    public GUIStyle    dpStyle;//Label style

	public Transform[] players;//All players in the game

    private int        numPlayers;

	public Texture2D   flat;
	public Texture2D   tmeter;//Smash meter
	public Texture2D   tarrow;//Indicator for off screen characters

	public Texture2D[] face = new Texture2D[4];//Player faces

	public Texture2D[] tstock = new Texture2D[4];//The stock icons for each player

	private Rect[]     faceRect = new Rect[4];//Player faces as rects for drawing
	
	public bool[]      active   = new bool[4];//Not a porfect implementation
	public bool[]      alive    = new bool[4];//Self explanitory, used to fade back in

	public float[]     fadeFactor = new float[4];//Used to fade in

	//Colors
	public Color[]     pcolor = new Color[4];//The constant color, the background one doesnt change once set
	public Color[]     dcolor = new Color[4];//The color of the dynamic color of the player's damage number, changes as they damage
	
	public Color[]     bcolor = new Color[4]; //The color of the box the player's color is located in
	
	public Color[]     dflashcolor = new Color[4];//The color of the flash when a character gets hit
	
	public string[]    pname = new string[4];//The nicknames of the players

	public int[]       smash = new int[4];//The charge in the player's smash meter
	public float[]     damage = new float[4];//The total damage accrued by the player

	public int[]       stock = new int[4];//The remaining stock of the player
	
	public bool        trackStock;//Track stocks, false before first KO, by default

	//Flags
	public bool[]      makeTransparent = new bool[4];//Flag for fading players that are off screen, not implemented, but the var sticks around as a holdover
	
	float              hratio;
	float              vratio;

	private float[]    wasHitTimer =  new float[4];
	private float[]    dropTimer =    new float[4];

	private float      mflash;
	private bool       mDir;

	private gmController gc;

	void Start ()
	{//Start is automatically called once at the start of the game by Unity
		gc = GetComponent<gmController>();
    }

	void FixedUpdate()
	{//FixedUpdate is called automatically as well by Unitity per physics cylce
		upAlive();
		dropDamage();
		upFlash();
		upDcolor();
		upStruck();
		upNum();
		// Layout sizes are written for 1920x1080; at 1280 wide hratio is about 0.667, so the
		// 168.75 px face becomes 112.5 px.
		hratio = Screen.width/1920f;
		vratio = Screen.height/1080f;
	}

	void OnGUI()
	{
		//Face and stuff
		int c = -1;
		// c walks to the next true entry in active, so screen position i gets the i-th active
		// slot, e.g. active {F,T,F,T} gives slots 1 and 3.
		for(int i = 0; i < numPlayers; i++)
		{//Draw all the faces on screen
			//Check each index of the active array for true, if its true, then hatch says theres another one then
			bool hatch = false;
			while(!hatch){
				c++;
				hatch = active[c];
			}
			drawFaces(i, c);
		}

		//Target indicators
		for(int i = 0; i < gc.characters.Length; i++)
		{
			Transform character = gc.characters[i];
			if(character != null)
			{
				// Points 2 units above the character; GUI y grows downward, while screen points
				// grow upward, hence the flip.
				Vector3 pos   = Camera.main.WorldToScreenPoint(character.position+new Vector3(0, 2, 0));
				Rect    cam   = new Rect(0, 0, Screen.width, Screen.height);
				pos.y = Screen.height - pos.y;
				
				Rect    box   = new Rect();
				
				box.x = pos.x;
				box.y = pos.y;
				
				// Grows the zero-size rect around the point into a 20x20 box at 1080p, centered on
				// it.
				box.xMin -= 10*hratio;
				box.xMax += 10*hratio;
				box.yMin -= 10*vratio;
				box.yMax += 10*vratio;
				
				//First off, color stuff
				switch(i+1)
				{//Color arrow
				// Colors go by index; a fifth character keeps whatever GUI color was last set.
				case 1:
					setColor(Color.red);
					break;
				case 2:
					setColor(Color.blue);
					break;
				case 3:	
					setColor(Color.yellow);
					break;
				case 4:
					setColor(Color.green);
					break;
				default:
					break;
				}
				//Draw un-rotated arrow and elements
				setAlpha(1);
				GUI.DrawTexture(box, tarrow);

				dpStyle.alignment = TextAnchor.LowerCenter;
				box.y -= 20*vratio;
				GUI.Label(box, "P" + (i+1), dpStyle);

				//Make an arrow pointing to the character if off screen
				//Check to see if they are off screen
				if(!cam.Contains(pos))
				{//If the character is out of the camera

					//Rotation
					bool up = false;
					bool down = false;
					bool left = false;
					bool right = false;
					
					Rect offScreen = new Rect();
					offScreen.x = pos.x;
					offScreen.y = pos.y;
					// Pins the arrow 100 px in from the edge it crossed and records which edge
					// that was.
					if(offScreen.x > cam.width - 100*hratio)
					{
						offScreen.x = cam.width - 100*hratio;
						right = true;
					}
					else if(offScreen.x < 100*hratio)
					{
						offScreen.x = 100*hratio;
						left = true;
					}
					
					if(offScreen.y > cam.height - 100*vratio)
					{
						offScreen.y = cam.height - 100*vratio;
						up = true;
					}
					else if(offScreen.y < 100*vratio)
					{
						offScreen.y = 100*vratio;
						down = true;
					}
					
					// Saved so the rotation only applies to this arrow; it is restored after
					// drawing.
					Matrix4x4 matrix = GUI.matrix;
					Vector2   pivot  = new Vector2(Screen.width/2, Screen.height/2);
					
					float rot = 0;
					if(up && right)
					{
						rot = 45;
					}
					else if(up && left)
					{
						rot = 135;
					}
					else if(down && right)
					{
						rot = 315;
					}
					else if(down && left)
					{
						rot = 225;
					}
					else if(up)
					{
						rot = 90;
					}
					else if(down)
					{
						rot = 270;
					}
					else if(right)
					{
						rot = 0;
					}
					else if(left)
					{
						rot = 180;
					}
					
					
					// Rotates about the pinned point before the rect is grown around it, so the
					// arrow turns in place.
					GUIUtility.RotateAroundPivot(rot-90, new Vector2(offScreen.x, offScreen.y));
					
					offScreen.xMin -= 10*hratio;
					offScreen.xMax += 10*hratio;
					offScreen.yMin -= 10*vratio;
					offScreen.yMax += 10*vratio;
					
					// Pulses between 0.5 and 1 alpha with mflash.
					setAlpha(0.5f+mflash/2);
					GUI.DrawTexture(offScreen, tarrow);
					
					GUI.matrix = matrix;
				}
			}
		}
	}

	void upNum()
	{//Determine the number of players active
		numPlayers = 0;
		for(int i = 0; i < active.Length; i++)
		{
			if(active[i])
				numPlayers++;
		}
	}

	/// <summary>
	/// slot is the screen position and element the player slot. Only the two-player layout draws
	/// anything.
	/// </summary>
	void drawFaces(int slot, int element)
	{//This function draws the face of a player and its surrounding information
		//This function is divided into sections based on the number of players. Despite what the name may suggest, it does not draw all faces present, it simply organizes the situation itself.
		switch(numPlayers)
		{
		case 1://One player mode isn't commonly used now
			break;
		case 2://And this is for two player mode
		{
			//Reposition the face productively
			Vector2 center = new Vector2();
            if (slot == 0)
                center.x = ((Screen.width * 1) / 3);
			else if(slot == 1)
				center.x = ((Screen.width * 2) / 3);            
			// Integer math: 57/64 puts the face about 89% down, at 1/3 or 2/3 of the width.
			center.y = (Screen.height*57)/64;

			faceRect[element].center = center;
			faceRect[element].width  = 168.75f*hratio;
			faceRect[element].height = 112.5f*vratio;

			//Set the face base, from which all other rectangles are placed
			Rect faceBase = faceRect[element];
			
			faceBase.yMin -= 10*vratio;
			faceBase.xMin += 0*hratio;
			faceBase.xMax -= 0*hratio;
			
			faceRect[element] = faceBase;

			// May set fadeFactor to 0.3 before the boxes below read it, so this call has to stay
			// ahead of the drawing.
			upPboxes(faceRect[element], element);

			Rect damageBox = faceBase;

			damageBox.xMax += 100*hratio;
			damageBox.yMax += 10*vratio;
			
			//Set up the various rectangles within the face object at the top (Damage, name, stocks)
			Rect nameBox = faceBase;
			
			nameBox.yMax = (nameBox.yMax + (7.5f*vratio));
			nameBox.yMin = nameBox.yMax+30*vratio;
			
			//Stock stuff
			Rect stockBox = faceBase;
			
			// A 17.5 px strip ending 7.5 px above the face holds the meter.
			stockBox.yMax = faceBase.yMin - (7.5f*vratio);
			stockBox.yMin = stockBox.yMax - (17.5f*vratio);
			
			//Smash Meter
			Rect smashMeter  = stockBox;
			
			smashMeter.yMin += 2.5f*vratio;
			smashMeter.yMax -= 3.0f*vratio;
			
			smashMeter.xMin += 2.5f*hratio;
			smashMeter.xMax -= 2.5f*hratio;
			
			Rect meter = smashMeter;
			float mwidth = smashMeter.width;
			
			// The clamp writes back into smash, which after setSmash is the caller's array, since
			// arrays are assigned by reference.
			if(smash[element] > 100)
				smash[element] = 100;
			else if(smash[element] < 0)
				smash[element] = 0;
			
			// Equals width*smash/100; the gray cover starts there, e.g. width 100 and smash 30
			// leave the right 70 covered.
			mwidth *= 1-((100-smash[element])/100f);
			
			meter.xMin += mwidth;
			
			
			//Draw the boxes with each respective color, first giving each color a constant alpha level for that object
			setAlpha(0.5f*fadeFactor[element]);
			setColor(bcolor[element]);
			GUI.DrawTexture(faceBase, flat, ScaleMode.ScaleAndCrop);
			
			setColor(pcolor[element]);
			setAlpha(0.7f*fadeFactor[element]);
			GUI.DrawTexture(nameBox, flat, ScaleMode.ScaleAndCrop);
			// White, so the face texture is drawn untinted.
			resetColor();
			
			setAlpha(0.9f*fadeFactor[element]);
			GUI.DrawTexture(faceRect[element], face[element], ScaleMode.ScaleAndCrop);
			
			//NAME BOX
			dpStyle.alignment = TextAnchor.MiddleCenter;
			// Font sizes follow screen height: 2.5% is 27 px at 1080.
			dpStyle.fontSize  = (int)(Screen.height*.025f);
			Outline(Color.black, nameBox, pname[element], dpStyle);
			
			//Track stocks, whether to draw the stock UI or not
			if(trackStock){
				drawStock(faceBase, element);
			}
			
			//Comment this out to fade the dcolor to dflashcolor color change
			setAlpha(1*fadeFactor[element]);
			
			//Cap the damage
			if(damage[element] > 999)
				damage[element] = 999;
			else if(damage[element] < 0)
				damage[element] = 0;
			
			//Draw the damage, first with a black outline, from the calculated outline rectangle
			setColor(dcolor[element]);
			
			dpStyle.alignment = TextAnchor.LowerRight;
			dpStyle.fontSize  = (int)(Screen.height*.045f);
			
			// Damage is clamped to 0-999 in place above and floored for display, so 12.9 shows as
			// 12%.
			Outline(Color.black, damageBox, Mathf.FloorToInt(damage[element]).ToString()+"%", dpStyle);
			
			// While the hit timer runs, the same text is drawn again on top in the flash color
			// with a half-strength outline.
			if(wasHitTimer[element] > 0)
			{//Draw a highlight in the form of small extra text drawn over the actual damage box to actually indicate when the player has been damaged
				setColor(dflashcolor[element]);
				setAlpha(dflashcolor[element].a);
				Outline(dflashcolor[element]/2, damageBox, Mathf.FloorToInt(damage[element]).ToString()+"%", dpStyle);
			}
			
			setColor(Color.gray);
			setAlpha(1*fadeFactor[element]);
			GUI.DrawTexture(stockBox, flat, ScaleMode.ScaleAndCrop);
			
			setColor(Color.white);
			GUI.DrawTexture(smashMeter, tmeter, ScaleMode.ScaleAndCrop);
			
			setColor(Color.gray/2);
			setAlpha(1*fadeFactor[element]*1.5f);
			GUI.DrawTexture(meter, flat, ScaleMode.ScaleAndCrop);
			
			
			setAlpha(mflash);
			setColor(Color.white);
			
			// A full meter blinks with mflash.
			if(smash[element] == 100)
				GUI.DrawTexture(smashMeter, flat, ScaleMode.ScaleAndCrop);
		}
			break;
		case 3:
			break;
		case 4:
			break;
		}
	}
	
	void setAlpha(float alpha)
	{//Change only alpha, faster to use than setting an entire color
		Color t = GUI.color;
		
		t.a = alpha;
		
		GUI.color = t;
	}

	//We draw an outline by drawing the same element offset by one in each of the 4 directions, then the element itself on top
	void Outline(Color outColor, Rect pos, string content, GUIStyle gstyle)
	{
		Color    initial = GUI.color;//I guess I do this silly initial thing a lot

		// Keeps the caller's alpha, so the outline fades along with the text.
		GUI.color     = new Color(outColor.r, outColor.g, outColor.b, GUI.color.a);

		Rect     up    = pos;
		Rect     down  = pos;
		Rect     right = pos;
		Rect     left  = pos;
		
		// One-pixel offsets, not scaled by the ratios.
		up.y++;
		down.y--;
		right.x++;
		left.x--;
		
		GUI.Label(up, content, gstyle);
		GUI.Label(down, content, gstyle);
		GUI.Label(right, content, gstyle);
		GUI.Label(left, content, gstyle);
		
		GUI.color = initial;
		
		GUI.Label(pos, content, gstyle);

	}
	
	void resetColor()
	{//Reset the color to white
		var NC = GUI.color;

		NC = new Color(1, 1, 1, NC.a);
		GUI.color = NC;
	}
	
	void setColor(Color scolor)
	{//Change only the color, keeping the current alpha
		var NC = GUI.color;
		NC = new Color(scolor.r, scolor.g, scolor.b, NC.a);
		GUI.color = NC;
	}

	/// <summary>
	/// Triangle wave 0 to 1 and back, half a second each way; MoveTowards lands exactly on 1 and 0,
	/// so the equality tests hold.
	/// </summary>
	void upFlash()
	{//Used to make pulsing/flashing effects
		if(!mDir)
		{
			mflash = Mathf.MoveTowards(mflash, 1, Time.fixedDeltaTime*2);
			if(mflash == 1){mDir = true;}
		}else if(mDir){
			mflash = Mathf.MoveTowards(mflash, 0, Time.fixedDeltaTime*2);
			if(mflash == 0){mDir = false;}
		}
	}

	/// <summary>
	/// 150 damage gives yellow with g 0.5 and a box of (1, 0.625, 0.625); above 200 both colors are
	/// fixed.
	/// </summary>
	void upDcolor()
	{
		//Fades the damage color from white to yellow up to 200, then red above it
		//The face box is tinted from white towards red as the damage rises
		for(int i = 0; i < 4; i++)
		{
			if(damage[i] <= 100)
			{
				dcolor[i]    = Color.white;
				// MoveTowards(1, 0, d) is 1-d, stopping at 0.
				dcolor[i].b  = Mathf.MoveTowards(1, 0, damage[i]/100f);
			}
			else if(damage[i] <= 200)
			{
				dcolor[i]    = Color.yellow;
				dcolor[i].g  = Mathf.MoveTowards(1, 0, (damage[i]-100f)/100);
			}
			else
			{
				dcolor[i]    = Color.red;
				bcolor[i]    = new Color(1, 0.5f, 0.5f);
			}
			if(damage[i] <= 200)
			{
				bcolor[i]    = Color.white;
				bcolor[i].g  = Mathf.MoveTowards(1, 0.5f, damage[i]/400f);
				bcolor[i].b  = bcolor[i].g;
			}
		}
	}

	/// <summary>
	/// Clamps stock to 0-99 in place; above 5 it shows one icon and the count.
	/// </summary>
	void drawStock(Rect box, int element)
	{
		//Basically, draw 5 icons or less, more than 5, display an icon and an x with the remaining number
		setAlpha(1*fadeFactor[element]*1.5f);
		setColor(Color.white);
		if(stock[element] < 0){
			stock[element] = 0;
		}
		else if(stock[element] > 99){
			stock[element] = 99;
		}
		
		if(stock[element] > 5){
			Rect stockIcon = box;
			stockIcon.width /= 7;
			stockIcon.height = stockIcon.width;
			stockIcon.x += 7.5f*hratio;
			stockIcon.y += 6*vratio;
			
			GUI.DrawTexture(stockIcon, tstock[element], ScaleMode.ScaleAndCrop);
			
			dpStyle.alignment = TextAnchor.UpperLeft;
			
			stockIcon.y -= 2*vratio;
			
			setColor(Color.white);
			
			// Swapped only for this label and restored, so other labels keep their font.
			Font t = dpStyle.font;
			dpStyle.font = sFont;
			Outline(Color.black, stockIcon, "    X "+stock[element].ToString(), dpStyle);
			dpStyle.font = t;
		}else{
			Rect stockIcon = box;
			stockIcon.width /= 7;
			stockIcon.height = stockIcon.width;
			stockIcon.x += 7.5f*hratio;
			stockIcon.y += 6*vratio;
			
			for(int i = 0; i < stock[element]; i++){
				GUI.DrawTexture(stockIcon, tstock[element], ScaleMode.ScaleAndCrop);
				// Icons sit 32 px apart at 1920 wide.
				stockIcon.x += 32*hratio;
			}
		}
		
	}

	/// <summary>
	/// hit sets the timer to 10, and it falls 100 per second. Between 8 and 5, g and b drop from 1
	/// to 0.25; below 5 the red alpha is timer/5, e.g. 2.5 gives 0.5.
	/// </summary>
	void upStruck()
	{
		for(int i = 0; i < 4; i++)
		{
			if(wasHitTimer[i] > 0)
			{
				wasHitTimer[i] -= Time.fixedDeltaTime*100;
			}
			else
			{
				wasHitTimer[i] = 0;
			}
			
			if(wasHitTimer[i] > 5)
			{//If still greater than 5, still flash the box red and (now, too) the damage number to white
				dflashcolor[i] = Color.white; //Starting from 10
				if(wasHitTimer[i] <= 9)
				{
					dflashcolor[i].g = Mathf.MoveTowards(1, 0, 1-((wasHitTimer[i]-4)/4));
					dflashcolor[i].b = dflashcolor[i].g;
				}
			}
			else
			{//If not free to fade the red out
				dflashcolor[i] = Color.red;
				dflashcolor[i].a = Mathf.MoveTowards(1, 0, 1-(wasHitTimer[i]/5)); //Starting from 5
			}
		}
	}

	/// <summary>
	/// dmUpper.x is the player number 1-4, truncated to an index; y is added to that player's
	/// damage and the flash restarts.
	/// </summary>
	void hit(Vector2 dmUpper)
	{//Apply damage to certain character and flash certain UI elements
		damage[(int)dmUpper.x-1] = damage[(int)dmUpper.x-1]+dmUpper.y;
		wasHitTimer[(int)dmUpper.x-1] = 10;
	}

	void setSmash(int[] psmash)
	{//Update smash for all players
		smash = psmash;
	}

	/// <summary>
	/// Stock only drops while tracked and above 0; dropDamage then drains damage and fades the box.
	/// </summary>
	void KOed(int player)
	{
		if(trackStock == true){
			if(stock[player-1] > 0){
				stock[player-1] -= 1;
			}
		}
		dropTimer[player-1] = 10;
		alive[player-1]     = false;
	}

	void reSpawned(int player)
	{
		alive[player-1]     = true;
	}

	/// <summary>
	/// The timer of 10 falls 25 per second, so 0.4 s: at 0.02 s steps that is 20 steps each cutting
	/// damage by 10%, with 0 set on the last one, while fadeFactor drops by 0.4.
	/// </summary>
	void dropDamage()
	{
		for(int i = 0; i < 4; i++)
		{
			if(dropTimer[i] > 0f)
			{
				dropTimer[i] = dropTimer[i]-(Time.fixedDeltaTime*25);
				fadeFactor[i] = fadeFactor[i]- Time.fixedDeltaTime;
				if(dropTimer[i] <= 0f)
				{
					damage[i] = 0f;
				}
				else
				{  //Use this, when Mathf.MoveTowards becomes unclear
					damage[i] = damage[i]-(damage[i]*.1f);
				}
			}
		}
	}

	/// <summary>
	/// Fades back in at 1 per second, but only once reSpawned has set alive.
	/// </summary>
	void upAlive()
	{
		for(int i = 0; i < 4; i++)
		{
			if(alive[i] && fadeFactor[i] < 1f)
			{
				fadeFactor[i] = Mathf.MoveTowards(fadeFactor[i], 1, Time.fixedDeltaTime);
			}
		}
	}

	void setPforms(Transform[] p)
	{//Set the players
		players = p;
	}

	/// <summary>
	/// Any player drawn inside this face box drops its fade to 0.3 so the player shows through;
	/// upAlive raises it again.
	/// </summary>
	void upPboxes(Rect box, int element)
	{//Update the HUD boxes' relationship against the actual player onscreen
		if(alive[element])
		{
			for(int i = 0; i < players.Length; i++)
			{
				Transform player = players[i];

				if(player != null)
				{
					Vector3 pos   = Camera.main.WorldToScreenPoint(player.position+new Vector3(0, .8f, 0));
					pos.y = Screen.height - pos.y;
					
					if(box.Contains(pos, true))
					{
						fadeFactor[element] = .3f;
					}
				}
			}
		}
	}
}
