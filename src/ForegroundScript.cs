/*
 * Scrolls three bands of ocean wave tiles leftward at different speeds and moves each tile that
 * drifts past the left edge to the right end of its band. StartActions builds the bands under one
 * parent object, using sprites picked from the current background number. FixedUpdate reads the
 * first tile of each band, so StartActions must run before it. Colour changes reach the tiles in
 * two ways: ChangeOffScreenWaves swaps sprites only on tiles far past the right edge, while
 * levelChange rebuilds every tile at once.
 */
using UnityEngine;
using System.Collections;

public class ForegroundScript : MonoBehaviour, ILevelLoad {


	public GameObject[] OceanObjects;
	//0 - blue light, 1 - blue dark, 2 - purple light, 3 - purple dark, 4 - red light, 5 - red dark, 6 - green light, 7 - green dark

	public GameObject LightSprite;
	public GameObject DarkSprite;
	private GameObject player;
	private ArrayList foregroundList = new ArrayList();
	private ArrayList foregroundListFront = new ArrayList();
	private ArrayList foregroundListFrontLower = new ArrayList();
	private ArrayList foregroundListFrontLower2 = new ArrayList();
	private GameObject listItem;
	private GameObject listItemFront;
	private GameObject listItemFrontLower;
	private GameObject listItemFrontLower2;
	private GameObject leftMost;
	private GameObject leftMostFront;
	private GameObject leftMostFrontLower;
	private GameObject leftMostFrontLower2;
	private Camera cam;
	private GameObject parent;

	// Use this for initialization
	void Awake () {

	}
	void Start () {
		player = GameObject.FindWithTag ("Player");
		cam = GameObject.FindWithTag ("MainCamera").GetComponent<Camera>();
	}

	void FixedUpdate () {

		// Each fixed step moves the back band 0.005 units, the front band 0.01 and the lower band
		// 0.015, which gives the layers their different speeds.
		for(int i = 0; i < foregroundList.Count; i++){
			listItem = (GameObject)foregroundList[i];
			listItem.transform.Translate(-1f*5f/1000f,0,0);
		}
		for(int j = 0; j < foregroundListFront.Count; j++){
			listItemFront = (GameObject)foregroundListFront[j];
			// The front and lower bands share index j, so the lower list must hold at least as
			// many tiles as the front one; both are built with 12.
			listItemFrontLower = (GameObject)foregroundListFrontLower[j];
			listItemFront.transform.Translate(-1f*10f/1000f,0,0);
			listItemFrontLower.transform.Translate(-1f*15f/1000f,0,0);
		}

		// Only x is used: screen point (pixelWidth, 0) gives the right edge and (0, pixelHeight)
		// gives the left edge, in world units.
		Vector3 camRight = cam.ScreenToWorldPoint(new Vector3 (cam.pixelWidth,0));
		Vector3 camLeft = cam.ScreenToWorldPoint(new Vector3 (0,cam.pixelHeight));
		float right = camRight[0];
		float left = camLeft[0];

		float width = Mathf.Abs (right-left);

		foregroundList = ChangeOffScreenWaves(foregroundList, DarkSprite, right, width,3f);
		foregroundListFront = ChangeOffScreenWaves(foregroundListFront, LightSprite, right, width,4f);
		foregroundListFrontLower = ChangeOffScreenWaves(foregroundListFrontLower, LightSprite, right, width,4f);


		leftMost = (GameObject)foregroundList[0];
		leftMostFront = (GameObject)foregroundListFront[0];
		leftMostFrontLower = (GameObject)foregroundListFrontLower[0];
	
		// A recycled tile goes one spacing past the last one; Count is taken after the removal, hence the +1.
		if (leftMost.transform.position.x < left - width*.25f){
			// A tile is recycled once it is a quarter screen width past the left edge; with left
			// -10 and width 20, that means x below -15. In the back band 19 tiles remain after the
			// removal, so the tile moves (19+1)*5 = 100 units, which is twenty spacings.
			foregroundList.RemoveAt(0);
			leftMost.transform.Translate((foregroundList.Count+1)*5,0,0);
			leftMost.transform.SetParent(parent.transform);
			foregroundList.Add(leftMost);
		}

		if (leftMostFront.transform.position.x < left - width*.25f){
			foregroundListFront.RemoveAt(0);
			leftMostFront.transform.Translate((foregroundListFront.Count+1)*11,0,0);
			leftMostFront.transform.SetParent(parent.transform);
			foregroundListFront.Add(leftMostFront);
		}

		// The lower band moves faster than the front one, so it recycles on its own.
		if (leftMostFrontLower.transform.position.x < left - width*.25f){
			foregroundListFrontLower.RemoveAt(0);
			leftMostFrontLower.transform.Translate((foregroundListFrontLower.Count+1)*11,0,0);
			leftMostFrontLower.transform.SetParent(parent.transform);
			foregroundListFrontLower.Add(leftMostFrontLower);
		}




	}

	/// <summary>
	/// Lays out 20 dark back tiles 5 units apart and two rows of 12 light tiles 11 units apart,
	/// with the lower row shifted 2.5 units left; from offset -75 the back band spans -75 to 20.
	/// Indexing list[i] straight after Add assumes the lists start empty, which StartActions
	/// ensures.
	/// </summary>
	void placeNewOcean(float offset){
		for(int i = 0; i < 20; i++){
			foregroundList.Add(Instantiate(DarkSprite, new Vector3(offset+i*5,-5f,1f), Quaternion.identity));
			((GameObject)foregroundList[i]).transform.localScale = new Vector3(1,1,1)*3;
			((GameObject)foregroundList[i]).transform.SetParent(parent.transform);
		}
		for(int j = 0; j < 12; j++){
			foregroundListFront.Add(Instantiate(LightSprite, new Vector3(offset+j*11,-7.5f,-4.5f), Quaternion.identity));
			((GameObject)foregroundListFront[j]).transform.localScale = new Vector3(1,1,1)*4;
			((GameObject)foregroundListFront[j]).transform.SetParent(parent.transform);
			foregroundListFrontLower.Add(Instantiate(LightSprite, new Vector3(offset+j*11-2.5f,-10.8f,-5), Quaternion.identity));
			((GameObject)foregroundListFrontLower[j]).transform.localScale = new Vector3(1,1,1)*4;
			((GameObject)foregroundListFrontLower[j]).transform.SetParent(parent.transform);
		}
	}

	public void levelChange(){
		replaceOcean (foregroundList,DarkSprite);
		replaceOcean (foregroundListFront,LightSprite);
		replaceOcean (foregroundListFrontLower,LightSprite);
	}

	/// <summary>
	/// Destroys each tile and puts a fresh copy of sprite at the same position, carrying its x
	/// scale over to x and y; the replacements have no parent until FixedUpdate recycles them.
	/// </summary>
	void replaceOcean(ArrayList list, GameObject sprite){
		for(int i = 0; i < list.Count; i++){
			float tempScale = ((GameObject)list[i]).transform.localScale.x;
			float tempPosX = ((GameObject)list[i]).transform.position.x;
			float tempPosY = ((GameObject)list[i]).transform.position.y;
			float tempPosZ = ((GameObject)list[i]).transform.position.z;
			Destroy ((GameObject)list[i]);
			list[i] = Instantiate(sprite,new Vector3(tempPosX,tempPosY,tempPosZ), Quaternion.identity);
			((GameObject)list[i]).transform.localScale = new Vector3(tempScale,tempScale,1);
		}
	}

	public void OnLevelLoad(Level level) {
	}
	
	private void OnEnable() {
		LevelEditor.LevelLoadEvent += OnLevelLoad;
	}
	
	private void OnDisable() {
		LevelEditor.LevelLoadEvent -= OnLevelLoad;
	}

	public void StartActions(){
		// A later level load replaces the previous ocean and its tiles.
		if (parent != null) Destroy(parent);
		foregroundList.Clear();
		foregroundListFront.Clear();
		foregroundListFrontLower.Clear();
		parent = new GameObject();
		parent.name = "Ocean Parent";
		// Colours are chosen before placement so the new tiles use this level's sprites, and
		// parent must already exist because placeNewOcean parents each tile under it.
		ChooseColors ();
		placeNewOcean (-75);
	}
	public void ChooseColors(){
		// Background numbers 9 to 11, like those of 36 and above, fall through to the green pair.
		if(BackgroundChange.backgroundnum <= 8){
			LightSprite = OceanObjects[0];
			DarkSprite = OceanObjects[1];
		}
		else if(BackgroundChange.backgroundnum >= 12 && BackgroundChange.backgroundnum < 32){
			LightSprite = OceanObjects[2];
			DarkSprite = OceanObjects[3];
		}
		else if(BackgroundChange.backgroundnum >= 32 && BackgroundChange.backgroundnum < 36){
			LightSprite = OceanObjects[4];
			DarkSprite = OceanObjects[5];
		}
		else{
			LightSprite = OceanObjects[6];
			DarkSprite = OceanObjects[7];
		}
	}

	/// <summary>
	/// A tile gets the reference sprite only when its sprite name differs and it sits more than 15%
	/// of a screen width past the right edge, so the swap happens off screen.
	/// </summary>
	ArrayList ChangeOffScreenWaves(ArrayList oldList, GameObject spriteref, float camRight, float camWidth,float scale){
		ArrayList tempList = new ArrayList();
		tempList.Clear();
		for(int i = 0; i < oldList.Count; i++){

			GameObject wave = (GameObject)oldList[i];
			if(wave.GetComponent<SpriteRenderer>().sprite.name != spriteref.GetComponent<SpriteRenderer>().sprite.name){
				if(wave.transform.position.x > camRight + camWidth*0.15f){
					wave.GetComponent<SpriteRenderer>().sprite=spriteref.GetComponent<SpriteRenderer>().sprite;
				}
			}
			
			tempList.Add(wave);
		}
		return tempList;
	}
}
