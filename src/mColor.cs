/*
 * Recolors a character's materials every physics step to show a costume tint, a white flash, a
 * cycling dizzy color, a pulsing charge color and a red damage flash. Start builds the base effect
 * colors and, when character is "titus", records the material colors and names that later steps
 * restore. FixedUpdate runs one branch per character: it advances the flash, dizzy and charge
 * animations, then calls addFlash, and addCharge or addDizzy when their flags are set. Each add
 * method first puts the materials back to their base colors and then adds its own offset, so for
 * restored materials the last effect applied in a step wins. The setter methods near the end only
 * change the fields that FixedUpdate reads.
 */
using UnityEngine;

public class mColor : MonoBehaviour {
	
	/// <summary>
	/// Costume tint picked in the Titus branch of FixedUpdate; its r, g and b replace the base of
	/// every material named in changeNames.
	/// </summary>
	public Color modColor;

	public int player;
	/// <summary>
	/// Filled by colorHali and read right after it by the Hali branches of the add methods, so
	/// colorHali must run before those loops.
	/// </summary>
	private Transform mod;
	public int costume;
	public string character;
	
	//Flashing White
	Vector3 fg;
	/// <summary>
	/// Current white flash amount per channel. It is set to fg when a flash starts and falls toward
	/// zero in upFlash.
	/// </summary>
	Vector3 fa;
	/// <summary>
	/// One-shot request that makes the next upFlash reset fa to full strength.
	/// </summary>
	bool fwhite;
	/// <summary>
	/// True while a flash is active. upFlash clears it once fColor reaches black.
	/// </summary>
	public bool stillfwhite;
	public Color fColor;
	
	//Dizzy
	public Color dizzyColor;
	/// <summary>
	/// The three target colors that dizzyColor cycles through in the order 0, 1, 2, 0.
	/// </summary>
	public Color[] dizzyBases;
	/// <summary>
	/// Index into dizzyBases, kept in the range 0 to 2 by the wrap in FixedUpdate.
	/// </summary>
	int dizzyType;
	bool isDizzy;
	
	//Schield Revert
	public Color[] sharedColors;
	/// <summary>
	/// Material names paired by index with sharedColors. reassignColor uses the pair to find which
	/// base color to restore.
	/// </summary>
	public string[] matNames;
	
	//Titus Color Red
	public string[] changeNames;
	/// <summary>
	/// Titus needs at least two entries. Start reads material 5 of entry 0 and writes at most 7
	/// colors, so entry 0 must have 6 or 7 materials, and entry 1 supplies one material.
	/// </summary>
	public Transform[] matObjs;
	
	//Flash Speed
	float ftime;
	
	//Charging
	bool isCharging;
	public Color chargeColor;
	/// <summary>
	/// Peak of the charge pulse, copied from chargeColor before the pulse starts changing it.
	/// </summary>
	Color maxChargeColor;
	/// <summary>
	/// True while the charge pulse rises toward maxChargeColor, false while it falls toward black.
	/// </summary>
	bool chargeDir;
	
	//Damage Flash
	float damageFlash;
	
	// Use this for initialization
	void Start () {
		// 500/255 is about 1.96 per channel, so a flash at full strength pushes colors well past
		// 1.
		fg = new Vector3(500.0f/255.0f, 500.0f/255.0f, 500.0f/255.0f );
		fColor = Color.black;
		
		// The three-argument Color constructor sets alpha to 1.
		Color fgColor = new Color(fg.x, fg.y, fg.z);
		
		//Setting Up The Dizzy Colors
		dizzyBases = new Color[3];
		// Color multiplication works per component, so red times fgColor over 2 gives about (0.98,
		// 0, 0, 0.5).
		dizzyBases[0] = Color.red * fgColor / 2;
		dizzyBases[1] = Color.blue * fgColor / 2;
		dizzyBases[2] = Color.green * fgColor / 2;
		// Starting on base 0 makes the first dizzy check match, so dizzyType moves to 1 on the
		// first step.
		dizzyColor = dizzyBases[0];
		
		//Setting Up The Charge Colors
		chargeColor = Color.yellow * fgColor / 0.5f;
		chargeColor.a = 1;
		// Color is a struct, so this keeps a separate copy of the peak that the pulse code
		// compares against.
		maxChargeColor = chargeColor;
		// Default flash decay rate. At a 0.02 s step fa moves 0.4 per step, and its full length of
		// about 3.4 fades in about 9 steps.
		ftime = 20;
		
		//Setting Up The Titus Color Shield Modifier
		if (character.ToLower() == "titus"){
			sharedColors = new Color[7];
			matNames = new string[7];
			for (int i = 0; i < matObjs[0].renderer.materials.Length; i++){
				sharedColors[i] = matObjs[0].renderer.materials[i].color;
				matNames[i] = matObjs[0].renderer.materials[i].name;
			}
			// Slot 6 holds the single material color of the second object and replaces any value
			// the loop wrote there.
			sharedColors[6] = matObjs[1].renderer.material.color;
			changeNames = new string[3];
			// Materials 1 and 5 of the first object and the material of the second object get the
			// costume tint instead of keeping their base color.
			changeNames[0] = matObjs[0].renderer.materials[1].name;
			changeNames[1] = matObjs[0].renderer.materials[5].name;
			changeNames[2] = matObjs[1].renderer.material.name;
		}
		
	}
	
	void FixedUpdate() {
		
		if (character.ToLower() == "titus"){
			
			// Values above 1 brighten the tinted materials. Only r, g and b are used later, so the
			// 0 alpha in case 3 has no effect. A costume outside 0 to 19 keeps the previous tint.
			switch(costume){
				case 0: 
					modColor = new Color(0.5f, 0.5f, 0.5f, 1); break;
				case 1:
					modColor = new Color(0.25f, 0.25f, 0.25f, 1); break;
				case 2:
					modColor = new Color(1, 1, 1, 1); break;
				case 3:
					modColor = new Color(2.5f, 2.5f, 2.5f, 0); break;
				case 4:
					modColor = Color.red; break;
				case 5:
					modColor = Color.red / 2; break;
				case 6:
					modColor = Color.red + Color.gray; break;
				case 7:
					modColor = Color.red + (Color.white * 2); break;
				case 8:
					modColor = Color.blue; break;
				case 9:
					modColor = Color.blue / 2; break;
				case 10:
					modColor = Color.blue + new Color(0.5f, 0.5f, 0.5f, 0); break;
				case 11:
					modColor = Color.blue + new Color(2f, 2f, 2f, 0); break;
				case 12:
					modColor = Color.yellow; break;
				case 13:
					modColor = Color.yellow / 2; break;
				case 14:
					modColor = Color.yellow + Color.gray; break;
				case 15:
					modColor = Color.yellow + (Color.white * 2); break;
				case 16:
					modColor = Color.green; break;
				case 17:
					modColor = Color.green / 2; break;
				case 18:
					modColor = Color.green + Color.gray; break;
				case 19:
					modColor = Color.green + (Color.white * 2); break;
			}
			
			// upFlash must run first so that addFlash adds this step's fColor.
			upFlash();
			addFlash();
			
			//Dizzy Up
			if (dizzyColor.ToString() == dizzyBases[dizzyType].ToString()){
				dizzyType += 1;
			}
			// Wraps the index back to 0 after base 2 so the cycle repeats.
			if (dizzyType > 2){
				dizzyType = 0;
			}
			// Closes 20% of the remaining gap each step, so the dizzy color slows as it nears each
			// base.
			dizzyColor = Color.Lerp(dizzyColor, dizzyBases[dizzyType], 0.2f);
			
			//Charge Pulse
			float chargeSpeed = 0.5f;
			if (chargeDir){
				chargeColor.r = Mathf.MoveTowards(chargeColor.r, maxChargeColor.r, chargeSpeed);
				chargeColor.g = Mathf.MoveTowards(chargeColor.g, maxChargeColor.g, chargeSpeed);
				chargeColor.b = Mathf.MoveTowards(chargeColor.b, maxChargeColor.b, chargeSpeed);
				if (chargeColor == maxChargeColor){
					chargeDir = false;
				}
			} else {
				chargeColor.r = Mathf.MoveTowards(chargeColor.r, Color.black.r, chargeSpeed);
				chargeColor.g = Mathf.MoveTowards(chargeColor.g, Color.black.g, chargeSpeed);
				chargeColor.b = Mathf.MoveTowards(chargeColor.b, Color.black.b, chargeSpeed);
				if (chargeColor == Color.black){
					chargeDir = true;
				}
			}
			// Charge runs before dizzy. Both first restore the base colors, so on restored
			// materials the dizzy offset replaces the charge offset when both flags are set.
			if (isCharging){
				addCharge();
			}
			if (isDizzy){
				addDizzy();
			}
			
			//Damage Flash
			if (damageFlash > 0){
				Renderer[] rends = GetComponentsInChildren<Renderer>();
				foreach (Renderer rend in rends){
					if (rend != null){
						foreach (Material mat in rend.materials){
							if (mat.HasProperty("_Color")){
								mat.color = new Color(mat.color.r + damageFlash, mat.color.g, mat.color.b);
							}
						}
					}
				}
				damageFlash -= Time.fixedDeltaTime * 10;
			}
		}
		
		// Same sequence as the Titus branch but with no costume tint switch, because colorHali
		// sets the costume palette directly on the materials.
		if (character.ToLower() == "hali"){
			
			upFlash();
			addFlash();
			
			//Dizzy Up
			if (dizzyColor.ToString() == dizzyBases[dizzyType].ToString()){
				dizzyType += 1;
			}
			if (dizzyType > 2){
				dizzyType = 0;
			}
			dizzyColor = Color.Lerp(dizzyColor, dizzyBases[dizzyType], 0.2f);
			
			//Charge Pulse
			float chargeSpeed = 0.5f;
			if (chargeDir){
				chargeColor.r = Mathf.MoveTowards(chargeColor.r, maxChargeColor.r, chargeSpeed);
				chargeColor.g = Mathf.MoveTowards(chargeColor.g, maxChargeColor.g, chargeSpeed);
				chargeColor.b = Mathf.MoveTowards(chargeColor.b, maxChargeColor.b, chargeSpeed);
				if (chargeColor == maxChargeColor){
					chargeDir = false;
				}
			} else {
				chargeColor.r = Mathf.MoveTowards(chargeColor.r, Color.black.r, chargeSpeed);
				chargeColor.g = Mathf.MoveTowards(chargeColor.g, Color.black.g, chargeSpeed);
				chargeColor.b = Mathf.MoveTowards(chargeColor.b, Color.black.b, chargeSpeed);
				if (chargeColor == Color.black){
					chargeDir = true;
				}
			}
			if (isCharging){
				addCharge();
			}
			if (isDizzy){
				addDizzy();
			}
			
			//Damage Flash
			if (damageFlash > 0){
				Renderer[] rends = GetComponentsInChildren<Renderer>();
				foreach (Renderer rend in rends){
					if (rend != null){
						foreach (Material mat in rend.materials){
							if (mat.HasProperty("_Color")){
								mat.color = new Color(mat.color.r + damageFlash, mat.color.g, mat.color.b);
							}
						}
					}
				}
				damageFlash -= Time.fixedDeltaTime * 10;
			}
		}
	}
	
	/// <summary>
	/// A true call only starts a new flash when none is active, so repeated true calls do not
	/// restart a flash already in progress. A false call ends the flash, and upFlash then zeroes
	/// fa.
	/// </summary>
	void flashWhite(bool flashing){
		if (!(stillfwhite)){
			fwhite = flashing;
		}
		stillfwhite = flashing;
	}
	
	void flashDizzy(bool dizzy){
		isDizzy = dizzy;
	}
	
	/// <summary>
	/// The order matters: the flash decays first, then a pending start resets it to full, and an
	/// inactive flash is forced to zero. Once fa reaches zero, fColor equals black and the flash
	/// ends by itself.
	/// </summary>
	void upFlash(){
		if (stillfwhite){
			fa = Vector3.MoveTowards(fa, Vector3.zero, Time.fixedDeltaTime * ftime);
		}
		if (fwhite){
			fa = fg;
			fwhite = false;
		}
		if (!stillfwhite){
			fa = Vector3.zero;
		}
		fColor = new Color(fa.x, fa.y, fa.z);
		if (fColor == Color.black){
			stillfwhite = false;
		}
	}
	
	/// <summary>
	/// For each material, copies back the base color of the first recorded name that matches.
	/// Materials with no matching name keep whatever color they already have.
	/// </summary>
	void reassignColor(){
		for (int i = 0; i < matObjs.Length; i++){
			for (int j = 0; j < matObjs[i].renderer.materials.Length; j++){
				for (int k = 0; k < sharedColors.Length; k++){
					if (matNames[k] == matObjs[i].renderer.materials[j].name){
						matObjs[i].renderer.materials[j].color = sharedColors[k];
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// For Titus, the materials named in changeNames get modColor plus the flash color in place of
	/// their base, and every other material gets the flash added to its restored base. For Hali,
	/// colorHali first resets the palette and then the flash is added on top of it.
	/// </summary>
	void addFlash(){
		if (character.ToLower() == "titus"){
			reassignColor();
			
			for (int i = 0; i < matObjs.Length; i++){
				for (int j = 0; j < matObjs[i].renderer.materials.Length; j++){
					bool onbreak = false;
					for (int k = 0; k < changeNames.Length; k++){
						if (matObjs[i].renderer.materials[j].name == changeNames[k]){
							Color S = matObjs[i].renderer.materials[j].color;
							S.r = modColor.r + fColor.r;
							S.g = modColor.g + fColor.g;
							S.b = modColor.b + fColor.b;
							matObjs[i].renderer.materials[j].color = S;
							onbreak = true;
							break;
						}
					}
					if (!onbreak){
						Color S = matObjs[i].renderer.materials[j].color;
						S.r = S.r + fColor.r;
						S.g = S.g + fColor.g;
						S.b = S.b + fColor.b;
						matObjs[i].renderer.materials[j].color = S;
					}
				}
			}
		} else if (character.ToLower() == "hali"){
			reassignColor();
			colorHali();
			
			for (int k = 0; k < mod.renderer.materials.Length; k++){
				Color S = mod.renderer.materials[k].color;
				S.r += fColor.r;
				S.g += fColor.g;
				S.b += fColor.b;
				mod.renderer.materials[k].color = S;
			}
		}
	}
	
	/// <summary>
	/// Follows the same pattern as addFlash but adds dizzyColor, so on Titus the dizzy cycle is
	/// added on top of the costume tint.
	/// </summary>
	void addDizzy(){
		if (character.ToLower() == "titus"){
			reassignColor();
			
			for (int i = 0; i < matObjs.Length; i++){
				for (int j = 0; j < matObjs[i].renderer.materials.Length; j++){
					bool onbreak = false;
					for (int k = 0; k < changeNames.Length; k++){
						if (matObjs[i].renderer.materials[j].name == changeNames[k]){
							Color S = matObjs[i].renderer.materials[j].color;
							S.r = modColor.r + dizzyColor.r;
							S.g = modColor.g + dizzyColor.g;
							S.b = modColor.b + dizzyColor.b;
							matObjs[i].renderer.materials[j].color = S;
							onbreak = true;
							break;
						}
					}
					if (!onbreak){
						Color S = matObjs[i].renderer.materials[j].color;
						S.r = S.r + dizzyColor.r;
						S.g = S.g + dizzyColor.g;
						S.b = S.b + dizzyColor.b;
						matObjs[i].renderer.materials[j].color = S;
					}
				}
			}
		} else if (character.ToLower() == "hali"){
			reassignColor();
			colorHali();
			
			for (int k = 0; k < mod.renderer.materials.Length; k++){
				Color S = mod.renderer.materials[k].color;
				S.r += dizzyColor.r;
				S.g += dizzyColor.g;
				S.b += dizzyColor.b;
				mod.renderer.materials[k].color = S;
			}
		}
	}
	
	/// <summary>
	/// Follows the same pattern as addFlash with chargeColor. The Hali branch adds only half of it,
	/// so its peak adds about 1.96 to the red channel instead of 3.92.
	/// </summary>
	void addCharge(){
		if (character.ToLower() == "titus"){
			reassignColor();
			
			for (int i = 0; i < matObjs.Length; i++){
				for (int j = 0; j < matObjs[i].renderer.materials.Length; j++){
					bool onbreak = false;
					for (int k = 0; k < changeNames.Length; k++){
						if (matObjs[i].renderer.materials[j].name == changeNames[k]){
							Color S = matObjs[i].renderer.materials[j].color;
							S.r = modColor.r + chargeColor.r;
							S.g = modColor.g + chargeColor.g;
							S.b = modColor.b + chargeColor.b;
							matObjs[i].renderer.materials[j].color = S;
							onbreak = true;
							break;
						}
					}
					if (!onbreak){
						Color S = matObjs[i].renderer.materials[j].color;
						S.r = S.r + chargeColor.r;
						S.g = S.g + chargeColor.g;
						S.b = S.b + chargeColor.b;
						matObjs[i].renderer.materials[j].color = S;
					}
				}
			}
		} else if (character.ToLower() == "hali"){
			reassignColor();
			colorHali();
			
			for (int k = 0; k < mod.renderer.materials.Length; k++){
				Color S = mod.renderer.materials[k].color;
				S.r += chargeColor.r / 2;
				S.g += chargeColor.g / 2;
				S.b += chargeColor.b / 2;
				mod.renderer.materials[k].color = S;
			}
		}
	}
	
	/// <summary>
	/// Finds the mesh by its child path on every call and overwrites material colors by fixed
	/// index, so the mesh needs at least 11 materials. renderer.materials returns the renderer's
	/// own material instances, so setting colors on array elements changes what is drawn. Indices 8
	/// and 10 are always black, 7 gets the same red in every costume, and 0 is never set.
	/// </summary>
	void colorHali(){
		mod = transform.Find("Hali V2").Find("Hali_Mesh");
		Material[] mats = mod.renderer.materials;
		mats[8].color = Color.black;
		mats[10].color = Color.black;
		
		switch(costume){
			case 0:
				mats[1].color = new Color(0, 0.7137255f, 0.9490196f);
				mats[2].color = new Color(0.015686275f, 0.21568628f, 0.2784314f);
				mats[4].color = new Color(0, 0.16862746f, 0.2509804f);
				mats[3].color = new Color(0.043137256f, 0.1882353f, 0.2784314f);
				mats[9].color = new Color(0.2901961f, 0.2901961f, 1);
				mats[7].color = new Color(0.7058824f, 0, 0);
				mats[5].color = new Color(0, 0.5019608f, 1);
				mats[6].color = new Color(0.05490196f, 0.09019608f, 0.17254902f);
				break;
			case 1:
				mats[1].color = new Color(0.1f, 0.1f, 0.1f);
				mats[2].color = new Color(0.1f, 0.1f, 0.1f);
				mats[4].color = new Color(0, 0, 0);
				mats[3].color = new Color(0.039215688f, 0.039215688f, 0.039215688f);
				mats[9].color = new Color(0, 0, 0);
				mats[7].color = new Color(0.7058824f, 0, 0);
				mats[5].color = new Color(1, 0, 0);
				mats[6].color = new Color(0, 0, 0);
				break;
			case 2:
				mats[1].color = new Color(0.6f, 0.2f, 0.8f);
				mats[2].color = new Color(0.5f, 0.2f, 0.7f);
				mats[4].color = new Color(0.05882353f, 0, 0.09803922f);
				mats[3].color = new Color(0.11764706f, 0, 0.19607843f);
				mats[9].color = new Color(0.5882353f, 0.3137255f, 0);
				mats[7].color = new Color(0.7058824f, 0, 0);
				mats[5].color = new Color(1, 1, 0);
				mats[6].color = new Color(0, 0, 0);
				break;
			case 3:
				mats[1].color = new Color(1, 1, 1);
				mats[2].color = new Color(0.4f, 0.4f, 0.4f);
				mats[4].color = new Color(0.19607843f, 0.19607843f, 0.19607843f);
				mats[3].color = new Color(0.23529412f, 0.23529412f, 0.23529412f);
				mats[9].color = new Color(0, 0.5882353f, 0.78431374f);
				mats[7].color = new Color(0.7058824f, 0, 0);
				mats[5].color = new Color(0, 1, 1);
				mats[6].color = new Color(0, 0, 0);
				break;
			case 4:
				mats[1].color = new Color(1, 0, 0);
				mats[2].color = new Color(0.49019608f, 0, 0);
				mats[4].color = new Color(0.29411766f, 0, 0);
				mats[3].color = new Color(0.39215687f, 0, 0);
				mats[9].color = new Color(0.60784316f, 0.60784316f, 0);
				mats[7].color = new Color(0.7058824f, 0, 0);
				mats[5].color = new Color(1, 1, 0);
				mats[6].color = new Color(0, 0, 0);
				break;
			case 5:
				mats[1].color = new Color(0, 0, 0);
				mats[2].color = new Color(1, 0, 0);
				mats[4].color = new Color(0.09803922f, 0, 0);
				mats[3].color = new Color(0.19607843f, 0, 0);
				mats[9].color = new Color(0.02745098f, 0, 0.36862746f);
				mats[7].color = new Color(0.7058824f, 0, 0);
				mats[5].color = new Color(1, 0, 0);
				mats[6].color = new Color(0.36078432f, 0, 0);
				break;
			case 6:
				mats[1].color = new Color(0.76862746f, 0, 0.23137255f);
				mats[2].color = new Color(0, 0.95686275f, 1);
				mats[4].color = new Color(0.08235294f, 0, 0.52156866f);
				mats[3].color = new Color(1, 0.6f, 0);
				mats[9].color = new Color(0.24313726f, 0.08235294f, 0.34509805f);
				mats[7].color = new Color(0.7058824f, 0, 0);
				mats[5].color = new Color(1, 0.9490196f, 0.2784314f);
				mats[6].color = new Color(1, 0, 0);
				break;
			case 7:
				mats[1].color = new Color(2.1764705f, 1, 1);
				mats[2].color = new Color(0.7882353f, 0.38039216f, 0.5764706f);
				mats[4].color = new Color(1, 0.3764706f, 0.3764706f);
				mats[3].color = new Color(1, 0.88235295f, 0.88235295f);
				mats[9].color = new Color(1, 0, 1);
				mats[7].color = new Color(0.7058824f, 0, 0);
				mats[5].color = new Color(0, 1, 0.3372549f);
				mats[6].color = new Color(0.34509805f, 0.20392157f, 0.27058825f);
				break;
			case 8:
				mats[1].color = new Color(0, 0, 1);
				mats[2].color = new Color(0, 0, 0.39215687f);
				mats[4].color = new Color(0, 0, 0.27058825f);
				mats[3].color = new Color(0, 0.08235294f, 0.3882353f);
				mats[9].color = new Color(0.52156866f, 0, 0);
				mats[7].color = new Color(0.7058824f, 0, 0);
				mats[5].color = new Color(1, 0.18431373f, 0);
				mats[6].color = new Color(0, 0, 0);
				break;
			case 9:
				mats[1].color = new Color(0.11764706f, 0.11764706f, 0.11764706f);
				mats[2].color = new Color(0, 0.7529412f, 1);
				mats[4].color = new Color(0, 0, 0);
				mats[3].color = new Color(0.003921569f, 0, 0.08235294f);
				mats[9].color = new Color(0, 0, 0.09411765f);
				mats[7].color = new Color(0.7058824f, 0, 0);
				mats[5].color = new Color(0, 0.67058825f, 1);
				mats[6].color = new Color(0.011764706f, 0, 0.39607844f);
				break;
			case 10:
				mats[1].color = new Color(0, 0.5882353f, 1);
				mats[2].color = new Color(0.16862746f, 0.16862746f, 0.16862746f);
				mats[4].color = new Color(0.09019608f, 0.09019608f, 0.09019608f);
				mats[3].color = new Color(0.08235294f, 0.08235294f, 0.08235294f);
				mats[9].color = new Color(1, 0.84705883f, 0);
				mats[7].color = new Color(0.7058824f, 0, 0);
				mats[5].color = new Color(0, 0.72156864f, 1);
				mats[6].color = new Color(0, 0, 0);
				break;
			case 11:
				mats[1].color = new Color(0, 0.7921569f, 1);
				mats[2].color = new Color(0, 0.5019608f, 0.70980394f);
				mats[4].color = new Color(0.5294118f, 0.6117647f, 1);
				mats[3].color = new Color(0.5254902f, 0.60784316f, 0.99607843f);
				mats[9].color = new Color(1, 0.92941177f, 0);
				mats[7].color = new Color(0.7058824f, 0, 0);
				mats[5].color = new Color(0, 0.91764706f, 1);
				mats[6].color = new Color(0, 0.48235294f, 0.4862745f);
				break;
			case 12:
				mats[1].color = new Color(1, 1, 0);
				mats[2].color = new Color(1, 1, 0);
				mats[4].color = new Color(0, 0.1764706f, 0.19215687f);
				mats[3].color = new Color(0, 0.13725491f, 0.29411766f);
				mats[9].color = new Color(0, 0.44705883f, 0.13333334f);
				mats[7].color = new Color(0.7058824f, 0, 0);
				mats[5].color = new Color(0.15686275f, 0, 1);
				mats[6].color = new Color(0, 0, 0);
				break;
			case 13:
				mats[1].color = new Color(0, 0.08235294f, 0.08235294f);
				mats[2].color = new Color(0.94509804f, 1, 0);
				mats[4].color = new Color(0, 0, 0);
				mats[3].color = new Color(0.08235294f, 0, 0);
				mats[9].color = new Color(1, 0, 0);
				mats[7].color = new Color(0.7058824f, 0, 0);
				mats[5].color = new Color(1, 1, 0);
				mats[6].color = new Color(1, 0.9843137f, 0.3882353f);
				break;
			case 14:
				mats[1].color = new Color(1.5686275f, 0.5882353f, 0);
				mats[2].color = new Color(1, 0, 0);
				mats[4].color = new Color(1, 0.83137256f, 0.43529412f);
				mats[3].color = new Color(1, 0.78431374f, 0.39607844f);
				mats[9].color = new Color(0.57254905f, 1, 0);
				mats[7].color = new Color(0.7058824f, 0, 0);
				mats[5].color = new Color(0.37254903f, 0.99607843f, 0.015686275f);
				mats[6].color = new Color(0, 0, 0);
				break;
			case 15:
				mats[1].color = new Color(1, 0.95686275f, 0.39607844f);
				mats[2].color = new Color(0.54901963f, 0.4392157f, 0);
				mats[4].color = new Color(0.99215686f, 1, 0.5058824f);
				mats[3].color = new Color(1, 0.90588236f, 0.3764706f);
				mats[9].color = new Color(0.5254902f, 0.72156864f, 1);
				mats[7].color = new Color(0.7058824f, 0, 0);
				mats[5].color = new Color(0.2f, 0, 1);
				mats[6].color = new Color(0.33333334f, 0.25882354f, 0.3764706f);
				break;
			case 16:
				mats[1].color = new Color(0, 1, 0);
				mats[2].color = new Color(0, 1, 0);
				mats[4].color = new Color(0, 0.1254902f, 0);
				mats[3].color = new Color(0, 0, 0);
				mats[9].color = new Color(0, 0.8745098f, 1);
				mats[7].color = new Color(0.7058824f, 0, 0);
				mats[5].color = new Color(1, 0, 0);
				mats[6].color = new Color(0, 0, 0);
				break;
			case 17:
				mats[1].color = new Color(0, 0.050980393f, 0);
				mats[2].color = new Color(0, 1, 0);
				mats[4].color = new Color(0.05882353f, 0, 0.02745098f);
				mats[3].color = new Color(0.05882353f, 0, 0.047058824f);
				mats[9].color = new Color(0.35686275f, 0, 0.54509807f);
				mats[7].color = new Color(0.7058824f, 0, 0);
				mats[5].color = new Color(0, 1, 0);
				mats[6].color = new Color(0, 1, 0.09019608f);
				break;
			case 18:
				mats[1].color = new Color(0.29411766f, 0.35686275f, 0.2509804f);
				mats[2].color = new Color(0.2509804f, 0.32156864f, 0.29411766f);
				mats[4].color = new Color(0, 0, 0);
				mats[3].color = new Color(0, 0, 0);
				mats[9].color = new Color(0.93333334f, 0.7019608f, 0.3019608f);
				mats[7].color = new Color(0.7058824f, 0, 0);
				mats[5].color = new Color(0.02745098f, 1, 0);
				mats[6].color = new Color(0.1254902f, 0.21960784f, 0.1254902f);
				break;
			case 19:
				mats[1].color = new Color(0.5294118f, 1, 0.54509807f);
				mats[2].color = new Color(1, 1, 0);
				mats[4].color = new Color(0, 0.5882353f, 0.29803923f);
				mats[3].color = new Color(0, 0.58431375f, 0.29803923f);
				mats[9].color = new Color(0, 0.5529412f, 0.6313726f);
				mats[7].color = new Color(0.7058824f, 0, 0);
				mats[5].color = new Color(1, 0.27058825f, 0);
				mats[6].color = new Color(1, 1, 0);
				break;
		}
	}
	
	/// <summary>
	/// Turns the charge pulse overlay on or off. The pulse itself keeps running either way.
	/// </summary>
	void chargeUp(bool yes){
		isCharging = yes;
	}
	
	/// <summary>
	/// Sets how fast the white flash fades. A larger value makes fa reach zero in fewer steps.
	/// </summary>
	void setFtime(float amount){
		ftime = amount;
	}
	
	/// <summary>
	/// Starts or restarts the red damage flash at full strength, which lasts about 0.2 seconds.
	/// </summary>
	void dflash(){
		damageFlash = 2;
	}
	
	/// <summary>
	/// The new costume applies on the next FixedUpdate: through modColor for Titus and through
	/// colorHali for Hali.
	/// </summary>
	void setOutfit(int num){
		costume = num;
	}
}
