using UnityEngine;

public class ShopItem : MonoBehaviour {
	public string name;
	public int cost; // Master value the item is to be bought for
	public int NipCost; // Secondary value the item is to be bought for
	public string description;
	public bool inShop;
	public bool equipped;
	public Sprite image;
    public bool isAccessory;
    public bool isHat;
    public bool isSkin;

	// Constructors
	public ShopItem() {
		name = "unknown";
		cost = 42;
		inShop = true;
		equipped = false;
        isAccessory = false;
        isHat = false;
        isSkin = false;
	}

	public ShopItem(string nm) {
		name = nm;
		cost = 42;
		NipCost = 1;
		inShop = true;
		equipped = false;
        isAccessory = false;
        isHat = false;
        isSkin = false;
	}

	/// <summary>
	/// Items start in the shop and unequipped; only the accessory constructor sets isAccessory.
	/// </summary>
	public ShopItem(string nm, int coins, int catNip) {
		name = nm;
		cost = coins;
		NipCost = catNip;
		inShop = true;
		equipped = false;
        isAccessory = false;
        isHat = false;
        isSkin = false;
	}

    public ShopItem(string nm, int coins, int catNip, bool isAccess) {
        name = nm;
        cost = coins;
        NipCost = catNip;
        inShop = true;
        equipped = false;
        isAccessory = isAccess;
        isHat = false;
        isSkin = false;
    }

    //End of constructors

	public void buyItem() {
		inShop = false;
	}//End of function

	public void sellItem() {
		inShop = true;
	}//End of function

	/// <summary>
	/// Accessories and skins go to separate equip slots; anything not flagged as an accessory is
	/// treated as a skin.
	/// </summary>
	public void equipItem() {
		equipped = true;
        if (isAccessory)
            GameStateScript.setItemEquip(name);
        else
            GameStateScript.setSkinEquip(name);
	}//End of function

	/// <summary>
	/// Passing null clears the matching equip slot.
	/// </summary>
	public void removeItem() {
		equipped = false;
        if (isAccessory)
            GameStateScript.setItemEquip(null);
        else
            GameStateScript.setSkinEquip(null);
	}//End of function

	//Getters
	public string getName() {
		return name;
	}//End of function

	public bool getInShop() {
		return inShop;
	}//End of function

	public bool getEquipState() {
		return equipped;
	}//End of function

}//End of ShopItem.cs
