using UnityEngine;

public class DogSharkWarning : MonoBehaviour {

	private float time;
	public float seaGullGap;
	public float extraGap;
	public int index, spawnType;
	public EnemyScript enemyScript;
	public GameObject currentEnemy;
	private Camera cam;

	void Start() {
		cam = GameObject.FindWithTag ("MainCamera").GetComponent<Camera> ();
	}

	void Update() {

		// Only the corners' x values are used, for the width.
		Vector3 bottomRightPosition = cam.ScreenToWorldPoint(new Vector3(cam.pixelWidth, 0, 0));
		Vector3 topLeftPosition = cam.ScreenToWorldPoint(new Vector3(0, cam.pixelHeight, 0));
		
		float screenWorldRightX = bottomRightPosition[0];
		float screenWorldLeftX = topLeftPosition[0];
		float screenWorldWidth = Mathf.Abs (screenWorldRightX - screenWorldLeftX);

		float moveSpeed = 36f * Time.deltaTime;
		transform.Translate(moveSpeed, 0f, 0f);

		// Once the warning is 15% of a screen width past the right edge, it hands off to its enemy
		// and destroys itself.
		if (transform.position.x > screenWorldRightX + screenWorldWidth * 0.15f) {
			// currentEnemy is taken from wherever recycling has moved it in its list, and put back
			// at the end so the list order stays in step with recycling.
			enemyScript.enemies[spawnType].Remove(currentEnemy);

			// The gap is drawn from seaGullGap±1 and tripled, for example 4 becomes 9..15.
			float randSeaGullGap = Random.Range (seaGullGap - 1.0f, seaGullGap + 1.0f) * 3f;

			currentEnemy.transform.position = new Vector3 (screenWorldRightX + index * randSeaGullGap + extraGap + screenWorldWidth / 2, -8, 0);
			currentEnemy.transform.rotation = Quaternion.identity;
			currentEnemy.transform.Rotate(0, 180, 0);
			enemyScript.enemies[spawnType].Add(currentEnemy);
			currentEnemy.SetActive (true);
		
			Destroy(gameObject);
		}

	}

}
