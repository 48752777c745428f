/*
 * Dresses the cat model tagged catModel in the equipped skin texture and hat model, whose names it
 * reads from GameStateScript on every physics step. While the picnic powerup is on outside the
 * level map, a Flash coroutine swaps between two picnic textures, speeding up near the powerup's
 * end; otherwise the equipped look is reapplied each step. Start also replays the equipped flags
 * stored in PlayerPrefs through the shop items. GetCurrentSkin and GetCurrentHat return the names
 * read on the last step.
 */
using UnityEngine;
using System.Collections;

public class TextureScript : MonoBehaviour {

	bool picnicType = true;
	public Texture regularKai;
	public Texture greyKai;
	public Texture picnicKai;
	public Texture picnicKaiAlt;
	public Texture skippyKai;
	public Texture siameseKai;
	public Texture rainbowKai;
	public Texture tigerKai;
	public Texture goldKai;
	public Texture cakeKai;
	public Texture zombieKai;
	public Texture strawberryKai;
	public Texture vampireKai;
	public Texture invisibleKai;
	public Texture poptartKai;
	public Texture gangsterKai;
	public Texture kidKai;
	public Texture chefKai;
	public Texture camoKai;
	public Texture spaceKai;
	/// <summary>
	/// Hat shown when the equipped hat name matches no case.
	/// </summary>
	public GameObject hatlessKai;
	public GameObject fezKai;
	public GameObject tophatKai;
	public GameObject sombreroKai;
	public GameObject cowboyKai;
	public GameObject baseballHatKai;
	public GameObject crownKai;
	public GameObject poofyHatKai;
	public GameObject spinnyHatKai;
	public GameObject tiaraKai;
	public GameObject laurelKai;
	public GameObject pirateHatKai;
	public GameObject armyCapKai;
	public GameObject DrinkingHat;
	public GameObject TacoHat;
	public GameObject PilgrimHat;
	public GameObject bucketKai;
	public GameObject floppyHatKai;
	public GameObject fedoraKai;
	public GameObject chefHatKai;
	public GameObject firefighterHatKai;
	public GameObject visorHatKai;
	public GameObject wizardHatKai;
	public GameObject spaceHelmetKai;
	/// <summary>
	/// Textures that setShopKai puts on the shared baseball hat model for two of the hat names.
	/// </summary>
	public Texture mattHat;
	public Texture liliHat;

	/// <summary>
	/// Shop items whose saved equipped flags EquipCheck replays at start.
	/// </summary>
	public ShopItem[] catArray;
	public ShopItem[] hatArray;
	public ShopItem CurrentItem;


	private string itemEquip;
	private string skinEquip;
	/// <summary>
	/// flashTime is the length of each half of a flash cycle.
	/// </summary>
	private float startTime, endTime, flashTime;
	/// <summary>
	/// True while Flash runs; it stops a second Flash from starting and keeps setShopKai from
	/// overwriting the flash textures.
	/// </summary>
	private bool flashing;
	/// <summary>
	/// Seconds before Player.endTime at which the flash speeds up.
	/// </summary>
	private float warningInterval = 3f;
	
	private GameObject catModel;
	private bool isLevelMap;
	
	/// <summary>
	/// Both shaders are looked up by name once in Start, and setShopKai and Flash reuse them.
	/// </summary>
	Shader shaderUnlit;
	Shader shaderDiffuseTransparent;
		
	void Start (){
		shaderUnlit = Shader.Find("Unlit/Texture");
		shaderDiffuseTransparent = Shader.Find("Transparent/Diffuse");
		itemEquip = GameStateScript.getItemEquip();
		// skinEquip is still null here, so a switch on it takes its default branch and shows the
		// regular texture until FixedUpdate reads the real skin.
		setShopKai();
		// Set from whether an object tagged levelmap exists in the scene.
		if(GameObject.FindWithTag("levelmap")){
			isLevelMap = true;
		}
		else{
			isLevelMap = false;
		}
		// Items saved as equipped have equipItem called on them, and then the look is applied
		// again.
		EquipCheck();
		setShopKai();
	}

	
	//Sets cat texture with current item
	void FixedUpdate(){
		itemEquip = GameStateScript.getItemEquip();
		skinEquip = GameStateScript.getSkinEquip();
		// Flash uses the catModel found by setShopKai, which Start has already called.
		if(Player.picnicPowerup && !flashing && Application.loadedLevelName != "LevelMap"){
			// Flash reads flashTime on its first pass before it yields, so the 0.5 applies to that
			// check; later passes use 0.1 once fewer than 3 seconds remain, for example when
			// Player.endTime is 2 seconds away.
			flashTime = .5f;
			StartCoroutine(Flash() );
			if((Player.endTime - Time.time) < warningInterval){
				flashTime = .1f;
			}
		}
		else if(!flashing){
			// Runs on every physics step while no Flash is running, so a change of skin or hat
			// shows without any event and never overwrites a flash.
			setShopKai();
		}
	}

	/// <summary>
	/// Finds the cat model by tag on every call, sets its texture and shader from the skin name,
	/// and then shows the matching hat. An unknown or null skin name gives the regular texture.
	/// </summary>
	void setShopKai(){
		catModel = GameObject.FindWithTag("catModel");	
		switch(skinEquip){
		case "Ninja Kai":
			catModel.GetComponent<Renderer>().material.SetTexture( "_MainTex", greyKai );
			catModel.GetComponent<Renderer>().material.shader = shaderUnlit;
			break;
		case "Groovy Kai":
			catModel.GetComponent<Renderer>().material.SetTexture( "_MainTex", rainbowKai );
			catModel.GetComponent<Renderer>().material.shader = shaderUnlit;
			break;
		case "Skippy":
			catModel.GetComponent<Renderer>().material.SetTexture( "_MainTex", skippyKai );
			catModel.GetComponent<Renderer>().material.shader = shaderUnlit;
			break;
		case "Tiger Kai":
			catModel.GetComponent<Renderer>().material.SetTexture( "_MainTex", tigerKai );
			catModel.GetComponent<Renderer>().material.shader = shaderUnlit;
			break;
		case "Siamese Kai":
			catModel.GetComponent<Renderer>().material.SetTexture( "_MainTex", siameseKai );
			catModel.GetComponent<Renderer>().material.shader = shaderUnlit;
			break;
		case "Gold Kai":
			catModel.GetComponent<Renderer>().material.SetTexture( "_MainTex", goldKai );
			catModel.GetComponent<Renderer>().material.shader = shaderUnlit;
			break;
		case "Adventure Kai":
			catModel.GetComponent<Renderer>().material.SetTexture( "_MainTex", cakeKai );
			catModel.GetComponent<Renderer>().material.shader = shaderUnlit;
			break;
		case "Zombie Kai":
			catModel.GetComponent<Renderer>().material.SetTexture( "_MainTex", zombieKai );
			catModel.GetComponent<Renderer>().material.shader = shaderUnlit;
			break;
		case "Strawberry Kai":
			catModel.GetComponent<Renderer>().material.SetTexture( "_MainTex", strawberryKai );
			catModel.GetComponent<Renderer>().material.shader = shaderUnlit;
			break;
		case "Vampire Kai":
			catModel.GetComponent<Renderer>().material.SetTexture( "_MainTex", vampireKai );
			catModel.GetComponent<Renderer>().material.shader = shaderUnlit;
			break;
		case "Invisible Kai":			
			catModel.GetComponent<Renderer>().material.SetTexture( "_MainTex", invisibleKai );
			// Only this skin uses the transparent diffuse shader; all the others are unlit.
			catModel.GetComponent<Renderer>().material.shader = shaderDiffuseTransparent;
			break;
		case "Polka Dot Kai":
			catModel.GetComponent<Renderer>().material.SetTexture( "_MainTex", poptartKai );
			catModel.GetComponent<Renderer>().material.shader = shaderUnlit;
			break;
		case "Gangster Kai":
			catModel.GetComponent<Renderer>().material.SetTexture( "_MainTex", gangsterKai );
			catModel.GetComponent<Renderer>().material.shader = shaderUnlit;
			break;
		case "Kid Kai":
			catModel.GetComponent<Renderer>().material.SetTexture( "_MainTex", kidKai );
			catModel.GetComponent<Renderer>().material.shader = shaderUnlit;
			break;
		case "Chef Kai":
			catModel.GetComponent<Renderer>().material.SetTexture( "_MainTex", chefKai );
			catModel.GetComponent<Renderer>().material.shader = shaderUnlit;
			break;
		case "Camo Kai":
			catModel.GetComponent<Renderer>().material.SetTexture( "_MainTex", camoKai );
			catModel.GetComponent<Renderer>().material.shader = shaderUnlit;
			break;
		case "Space Kai":
			catModel.GetComponent<Renderer>().material.SetTexture( "_MainTex", spaceKai );
			catModel.GetComponent<Renderer>().material.shader = shaderUnlit;
			break;
		default:
			catModel.GetComponent<Renderer>().material.SetTexture( "_MainTex", regularKai );
			catModel.GetComponent<Renderer>().material.shader = shaderUnlit;
			break;
		}
		
		switch(itemEquip){
		case "Fez Hat":
			changeHat(fezKai);
			break;
		case "Top Hat":
			changeHat(tophatKai);
			break;
		// Two names share the baseball hat model and differ only by texture, which is set after
		// the model is shown.
		case "Rosa Hat":
			changeHat(baseballHatKai);
			baseballHatKai.GetComponent<Renderer>().material.SetTexture( "_MainTex", liliHat );
			break;
		case "Theo Hat":
			changeHat(baseballHatKai);
			baseballHatKai.GetComponent<Renderer>().material.SetTexture( "_MainTex", mattHat );
			break;
		case "Sombrero":
			changeHat(sombreroKai);
			break;
		case "Cowboy Hat":
			changeHat(cowboyKai);
			break;
		case "Crown":
			changeHat(crownKai);
			break;
		case "Poofy Hat":
			changeHat (poofyHatKai);
			break;
		case "Spinny Hat":
			changeHat (spinnyHatKai);
			break;
		case "Tiara":
			changeHat (tiaraKai);
			break;
		case "Bucket":
			changeHat(bucketKai);
			break;
		case "Floppy Hat":
			changeHat(floppyHatKai);
			break;
		case "Fedora":
			changeHat(fedoraKai);
			break;
		case "Chef Hat":
			changeHat(chefHatKai);
			break;
		case "Firefighter Hat":
			changeHat(firefighterHatKai);
			break;
		case "Visor Hat":
			changeHat(visorHatKai);
			break;
		case "Wizard Hat":
			changeHat(wizardHatKai);
			break;
		case "Space Helmet":
			changeHat(spaceHelmetKai);
			break;
		case "Laurel":
			changeHat (laurelKai);
			break;
		case "Pirate Hat":
			changeHat (pirateHatKai);
			break;
		case "Army Cap":
			changeHat (armyCapKai);
			break;
		case "Pilgrim Hat":
			changeHat(PilgrimHat);
			break;
		case "Drinking Hat":
			changeHat(DrinkingHat);
			break;
		case "Taco Hat":
			changeHat(TacoHat);
			break;
		default:
			changeHat(hatlessKai);
			break;
		}
	}
	
	/// <summary>
	/// FindGameObjectsWithTag returns only active objects, so every other shown hat is hidden; the
	/// target is reached through its field reference, so it can be shown again even while it is
	/// inactive.
	/// </summary>
	void changeHat(GameObject hatToChangeTo){
		foreach(GameObject hat in GameObject.FindGameObjectsWithTag("HatModel")){
			if(hat != hatToChangeTo){
				hat.SetActive(false);
			}
		}
		hatToChangeTo.SetActive(true);
	}
	
	
	/// <summary>
	/// Shows picnicKai while time counts up to flashTime, then picnicKaiAlt while it counts back
	/// down to zero, so one cycle lasts about twice flashTime: about one second normally, about 0.2
	/// seconds near the end. Each pass yields one frame.
	/// </summary>
	IEnumerator Flash(){
		flashing = true;
		float time = 0f;
		while(time < flashTime) {
			time += Time.deltaTime;
			catModel.GetComponent<Renderer>().material.SetTexture( "_MainTex", picnicKai );
			catModel.GetComponent<Renderer>().material.shader = shaderUnlit;
			yield return null;
		}
		while(time > 0f) {
			time -= Time.deltaTime;
			catModel.GetComponent<Renderer>().material.SetTexture( "_MainTex", picnicKaiAlt );
			catModel.GetComponent<Renderer>().material.shader = shaderUnlit;
			yield return null;
		}
		flashing = false;
	}
	/// <summary>
	/// Holds the name read on the last physics step, or null before the first one.
	/// </summary>
	public string GetCurrentSkin(){
		return skinEquip;
	}
	
	public string GetCurrentHat(){
		return itemEquip;
	}
	
	void EquipCheck(){
		for(int i = 0; i < catArray.Length; i++){
			string currItem = catArray[i].getName();
			// The saved value is compared with the string "true"; a missing key gives an empty
			// string, so the item is not equipped.
			string equipped = PlayerPrefs.GetString(currItem + "_equipped");
			if(equipped == "true"){
				catArray[i].equipItem();
			}
		}

		for(int i = 0; i < hatArray.Length; i++){
			string currItem = hatArray[i].getName();
			string equipped = PlayerPrefs.GetString(currItem + "_equipped");
			if(equipped == "true"){
				hatArray[i].equipItem();
			}
		}
	}

}
