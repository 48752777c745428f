/*
 * Makes one level sprite on the map clickable. On start it compares its level with the furthest
 * level, and fades and locks itself at or beyond that point. Pressing an unlocked sprite enlarges
 * it and makes it opaque. Releasing it restores the sprite, hands its level to GameStateScript and
 * loads the Game scene. Presses are ignored while the shop or options panel is open.
 */
using UnityEngine;

public class layerSliceScript : MonoBehaviour {

    public int level;
    public GameObject sprite;

    bool isLocked = true;

    float alpha;

    int furthestLevel;

    float hoverScale = 1.1f;

    void Start()
    {
        furthestLevel = GameStateScript.getFurthestLevel();
        // For example, with furthestLevel 3, levels 0 to 2 are open and level 3 is locked and
        // faded to 0.3.
        if (level >= furthestLevel)
        {
            alpha = 0.3f;
        }
        else
        {
            alpha = 1.0f;
            isLocked = false;
        }

        sprite.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, alpha);
    }


    void Update()
    {

    }

    void OnMouseDown() {
        if (!isLocked && !ShopScript.shopOpen && !OptionsScript.isOptionsOpen)
        {
            sprite.transform.localScale = new Vector3(1f * hoverScale, 1f * hoverScale, 5);
            sprite.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1.0f);
        }
    }

    void OnMouseUp(){
        if (!isLocked && !ShopScript.shopOpen && !OptionsScript.isOptionsOpen)
        {
            sprite.transform.localScale = new Vector3(1f, 1f, 5);
            sprite.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, alpha);

            GameObject.FindWithTag("GameController").GetComponent<GameStateScript>().setCurrentLevel(level);

            Application.LoadLevel("Game");
        }
    }
}
