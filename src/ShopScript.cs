using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the shop screen: browsing cats and hats, paying with coins or treats, equipping and
/// removing items, and saving ownership and equip state to PlayerPrefs.
/// </summary>
public class ShopScript : MonoBehaviour {

    // The shop canvas. If you turn off the canvas, then it turns off all the buttons associated with that canvas.
    public GameObject shopCanvas, treatsCanvas, treatsIndicator;

    public GameObject newEquipButton, newPurrchaseButton, newBuyTreatsButton, newRemoveButton;
    public Text totalCoins, totalTreats, itemName, itemCost;

    public Sprite newCoinsButtonOn, newCoinsButtonOff, newTreatsButtonOn, newTreatsButtonOff;
    public Sprite newHatsButtonOn, newHatsButtonOff, newCatsButtonOn, newCatsButtonOff;
    public Image newCoinsButton, newTreatsButton, newHatsButton, newCatsButton;

    public Texture coinsButton, treatsButton;

    public Text powerUpText;

    public Image shopRender;
    float screenHeight, screenWidth;
    Vector3 scale, borderScale;
    Rect borderRect;
    /// <summary>
    /// payWithCoins is never read here; isUsingCoins is the flag that picks the currency.
    /// </summary>
    bool isShowingCats, payWithCoins, showTreatsMenu;

    /// <summary>
    /// Both indexes start at 0, so the shop opens on the first cat.
    /// </summary>
    int catIndex, hatIndex;

    // This array stores the cat/hat items
    public ShopItem[] catArray, hatArray;

    public ShopItem CurrentItem;

    // Main camera and player
    GameObject player;

    /// <summary>
    /// Static, so other scripts can open the shop by setting this; Update redraws the shop from it
    /// every frame.
    /// </summary>
    public static bool shopOpen;

    int coinCount;
    Camera cam;

    bool isUsingCoins = true;

    /// <summary>
    /// Saved state is loaded in Awake so ownership and coins are in place before Start reads
    /// CurrentItem.
    /// </summary>
    private void Awake() {
        LoadGame();
    }

    // Use this for initialization
    void Start() {
        shopOpen = false;
        isShowingCats = true;
        // Needs a non-empty catArray, or this throws on entry.
        CurrentItem = catArray[catIndex];

        cam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
        player = GameObject.FindWithTag("Player");
        // The player stays hidden until the shop is open, when NewShop reactivates and spins it.
        player.SetActive(false);

        NewShopStart();
    }

    // Update is called once per frame
    void Update() {

        // Debugging, in the editor only
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.T)) {
            GameStateScript.AddCoinsToTotal(1000);
        }
#endif

        // Check if the player pressed the back key
        if (Input.GetKeyDown(KeyCode.Escape)) {
            shopOpen = false;
            // Resetting this flag lets the next opening of the shop send "Shop:Opened" again.
            PlayerPrefs.SetInt("shop?", 0);
        }

        // Scene transition bug fixer
        cam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();

        if (GameObject.FindWithTag("Player") != null) {
            player = GameObject.FindWithTag("Player");
        }

        NewShop();
    }

    /// <summary>
    /// Refreshes the image, name, cost and description for CurrentItem; call it after every change
    /// of item or currency.
    /// </summary>
    void NewShopStart() {

        shopRender.sprite = CurrentItem.image;
        itemName.text = CurrentItem.name.ToString();

        // Check if we are paying with coins or with treats
        if (isUsingCoins) {
            itemCost.text = CurrentItem.cost.ToString();
        }
        else {
            itemCost.text = CurrentItem.NipCost.ToString();
        }

        // Adjust the powerup text under the shop item's image
        powerUpText.text = CurrentItem.description.ToString();
    }

    /// <summary>
    /// Runs every frame and rebuilds button state from shopOpen, isUsingCoins, isShowingCats and
    /// CurrentItem, so any change made to those shows on the next frame.
    /// </summary>
    void NewShop() {
        // Check if the shop is open
        if (shopOpen) {

            CheckWheelUnlocks();

            // Set the canvas to true, as it is created with this item
            shopCanvas.SetActive(true);

            // Activate the player and make it spin with it's encapsulating boundaries
            player.SetActive(true);
            // 50 degrees per second, independent of frame rate.
            player.transform.Rotate(0, 50 * Time.deltaTime, 0);


            // The "shop?" flag makes "Shop:Opened" go out once per opening rather than every
            // frame.
            if (PlayerPrefs.GetInt("shop?") == 0) {
                Mixpanel.SendEvent("Shop:Opened");
                PlayerPrefs.SetInt("shop?", 1);
            }

            // Obtain the players total coins
            coinCount = GameStateScript.numCoins;

            // Show the players' total coins
            totalCoins.text = coinCount.ToString();

            // Check of the player has enough coins to buy the currently selected item
            if (isUsingCoins) {

                // Disable the buttons
                newCoinsButton.gameObject.GetComponent<Button>().interactable = false;
                newTreatsButton.gameObject.GetComponent<Button>().interactable = true;

                // Check if we have enough coins
                if (coinCount >= CurrentItem.cost) {
                    newPurrchaseButton.GetComponent<Button>().interactable = true;
                }

                // Disable the button if we do not have enough coins
                else {
                    newPurrchaseButton.GetComponent<Button>().interactable = false;
                }
            }
            else {

                // Disable the buttons
                newCoinsButton.gameObject.GetComponent<Button>().interactable = true;
                newTreatsButton.gameObject.GetComponent<Button>().interactable = false;
                // Buying with treats is never enabled here; the only check is the coin count.
                newPurrchaseButton.GetComponent<Button>().interactable = false;

            }

            // Check if the item is present in this shop
            if (CurrentItem.inShop) {

                // Figure out which requirement we wish to use
                if (isUsingCoins) {
                    treatsIndicator.SetActive(false);
                }
                else {
                    treatsIndicator.SetActive(true);
                }
            }
            else {
                // inShop false means the item is owned, so the price is replaced with "Owned".
                itemCost.text = "Owned";
                treatsIndicator.SetActive(false);
            }

            // Update the buttons and switch between the cats and hat
            if (isShowingCats) {
                newCatsButton.gameObject.GetComponent<Button>().interactable = false;
                newHatsButton.gameObject.GetComponent<Button>().interactable = true;
            }
            else {
                newCatsButton.gameObject.GetComponent<Button>().interactable = true;
                newHatsButton.gameObject.GetComponent<Button>().interactable = false;
            }

            // Features for the shop (Dynamic UI)
            // Check if the current item has been bought
            if (CurrentItem.inShop) {
                // Exactly one of Purchase, Equip or Remove is shown: Purchase if unowned,
                // otherwise Equip or Remove depending on the equip state.
                newPurrchaseButton.SetActive(true);
                newEquipButton.SetActive(false);
                newRemoveButton.SetActive(false);
            }
            else if (!CurrentItem.equipped) {

                // Adjust the visible buttons
                newPurrchaseButton.SetActive(false);
                newEquipButton.SetActive(true);
                newRemoveButton.SetActive(false);
            }
            else if (CurrentItem.equipped) {
                newPurrchaseButton.SetActive(false);
                newEquipButton.SetActive(false);
                newRemoveButton.SetActive(true);
            }

            // If the canvas can't be found, return to the main menu
            if (shopCanvas == null) {
                shopOpen = false;
                showTreatsMenu = false;
            }
        }
        // Disable the shop
        else if (shopCanvas != null) {
            shopCanvas.SetActive(false);
        }

        if (showTreatsMenu) {
            treatsCanvas.SetActive(true);
        }
        else if (treatsCanvas != null) {
            treatsCanvas.SetActive(false);
        }
    }

    // Buy the item currenlty being shown in the shop
    // Call the current item's 'buyItem' function in order to complete the trasaction, as well as subtracting the shop items cost from total coins
    public void PurrchaseButton() {
        // "Y" or "N" is sent with the intent event, before any check on whether the purchase goes
        // ahead.
        string _hasEnoughCoins = "";
        if (CurrentItem.cost > coinCount) {
            _hasEnoughCoins = "N";
        }
        else {
            _hasEnoughCoins = "Y";
        }

        Mixpanel.SendEvent("Shop:Purchase Intent", new Dictionary<string, object>{
			{"What is being purchased", CurrentItem.name},
			{"Cost of the purchase: coins", CurrentItem.cost},
			{"Does the User have enough Coins", _hasEnoughCoins}
		});

        // If we are using coins and have enough of them
        if (isUsingCoins && coinCount >= CurrentItem.cost) {

            // Buy the item
            CurrentItem.buyItem();

            // Deduct the cost of the item from the total coin count
            GameStateScript.decreaseCoins(CurrentItem.cost);
            // Re-read after the deduction so the per-frame check on affordability uses the new
            // balance.
            coinCount = GameStateScript.numCoins;

            // Mixpanel analytics
            PlayerPrefs.SetInt("SpentCoins", PlayerPrefs.GetInt("SpentCoins") + CurrentItem.cost);

            if (CurrentItem.isSkin) {
                PlayerPrefs.SetInt("Skins", PlayerPrefs.GetInt("Skins") + 1);
            }
            else if (CurrentItem.isHat) {
                PlayerPrefs.SetInt("Hats", PlayerPrefs.GetInt("Hats") + 1);
            }

            // Mixpanel analytics
            Mixpanel.SendEvent("Shop: Purchase Complete", new Dictionary<string, object>{
                {"What is being purchased", CurrentItem.name},
                {"Cost of the purchase: coins", CurrentItem.cost}
            });

            string distinctID = PlayerPrefs.GetString("mixpanel_distinct_id");
            Mixpanel.SendPeople(distinctID, new Dictionary<string, object>{
                {"Player: Total Coins Spent", PlayerPrefs.GetInt("SpentCoins")},
                {"Player: Total Coins Received", PlayerPrefs.GetInt("SpentCoins") + GameStateScript.numCoins},
                {"Player: Cat Inventory", PlayerPrefs.GetInt("Skins")},
                {"Player: Current Coins", GameStateScript.numCoins},
                {"Player: Hat Inventory", PlayerPrefs.GetInt("Hats")}
            });
        }

        // We are using treats currency
        else if (isUsingCoins == false) {

            // Buy the item
            CurrentItem.buyItem();

            // Deduct the cost of the item from the total treat count
            PlayerPrefs.SetInt("Cat Treat", PlayerPrefs.GetInt("Cat Treat") - CurrentItem.NipCost);

            if (CurrentItem.isSkin) {
                PlayerPrefs.SetInt("Skins", PlayerPrefs.GetInt("Skins") + 1);
            }
            else if (CurrentItem.isHat) {
                PlayerPrefs.SetInt("Hats", PlayerPrefs.GetInt("Hats") + 1);
            }

            // Mixpanel analytics
            Mixpanel.SendEvent("Shop: Purchase Complete", new Dictionary<string, object> {
				{"What is being purchased", CurrentItem.name},
				{"Cost of the purchase: coins", CurrentItem.NipCost}
			});

            string distinctID = PlayerPrefs.GetString("mixpanel_distinct_id");
            Mixpanel.SendPeople(distinctID, new Dictionary<string, object> {
                {"Player: Cat Inventory", PlayerPrefs.GetInt("Skins")},
                {"Player: Hat Inventory", PlayerPrefs.GetInt("Hats")}
            });
        }

        // Save the game
        SaveGame();
    }

    // If the button is pressed, equip the item!
    public void EquipButton() {

        // Check if we are dealing with a cat
        if (!CurrentItem.isAccessory) {
            for (int i = 0; i < catArray.Length; i++) {
                if (!catArray[i].isAccessory) {
                    catArray[i].removeItem();
                }
            }
        }
        // We must be dealing with a hat
        else {
            for (int i = 0; i < hatArray.Length; i++) {
                if (hatArray[i].isAccessory) {
                    hatArray[i].removeItem();
                }
            }
        }

        CurrentItem.equipItem();
        Mixpanel.SendEvent("Shop:Enable", new Dictionary<string, object>{
				{"Name of Equipped item", CurrentItem.name}
			});
        SaveGame();
    }

    // Remove the item from the currently equipped slot
    public void RemoveButton() {
        // Only the equipped flag changes; the item stays owned.
        CurrentItem.removeItem();

        SaveGame();
    }

    // Close the shop
    public void ShopCloseButton() {
        // As with the back key, the next opening of the shop sends "Shop:Opened" again.
        PlayerPrefs.SetInt("shop?", 0);

        // Load back into the game
        Application.LoadLevel("Game");
    }

    // Browse through the cats in the shop
    public void CatsButton() {

        // Set the cat state in the shop
        isShowingCats = true;

        // Show the next cat in the shop
        FindNextCat();

        NewShopStart();
    }

    // Browse through the hats in the shop
    public void HatsButton() {

        // Set the current item to show hats
        isShowingCats = false;

        // Show the next hat in the shop
        FindNextHat();

        NewShopStart();
    }

    /// <summary>
    /// Only the currency changes, not the item; NewShop picks up the change on the next frame.
    /// </summary>
    public void TreatsButton() {
        isUsingCoins = false;
        NewShopStart();
    }

    public void CoinsButton() {
        isUsingCoins = true;
        NewShopStart();
    }

    /// <summary>
    /// Steps back one item, wrapping from the first to the last.
    /// </summary>
    public void LeftButton() {
        if (isShowingCats) {
            FindPreviousCat();
        }
        else {
            FindPreviousHat();
        }
        NewShopStart();

        // Adjust the cost of the item to be shown
        if (isUsingCoins) {
            itemCost.text = CurrentItem.cost.ToString();
        }
        else {
            itemCost.text = CurrentItem.NipCost.ToString();
        }

        // Adjust the powerup text under the shop item's image
        powerUpText.text = CurrentItem.description.ToString();
    }

    /// <summary>
    /// Steps forward one item, wrapping from the last to the first.
    /// </summary>
    public void RightButton() {
        if (isShowingCats) {
            FindNextCat();
        }
        else {
            FindNextHat();
        }
        NewShopStart();

        // Adjust the cost of the item to be shown
        if (isUsingCoins) {
            itemCost.text = CurrentItem.cost.ToString();
        }
        else {
            itemCost.text = CurrentItem.NipCost.ToString();
        }

        // Adjust the powerup text under the shop item's image
        powerUpText.text = CurrentItem.description.ToString();
    }

    public void BuyTreatsButton() {
        // Toggles: pressing again hides the treats canvas, and the "opened" event is sent both
        // times.
        showTreatsMenu = !showTreatsMenu;

        Mixpanel.SendEvent("IAP Store: Opened", new Dictionary<string, object> {
            { "Where Opened", "Shop Menu" },
        });
    }

    /// <summary>
    /// The four pack buttons below only log purchase intent; none of them grants treats here.
    /// </summary>
    public void SmallTreatsButton() {
        Mixpanel.SendEvent("IAP Store: Purchase Intent", new Dictionary<string, object> {
			{ "Where Opened", "Shop" },
			{ "Name of Purchase:", "Individual Treats" },
			{ "Cost of Pack in USD", "0.99" },
            { "Highest Level", GameStateScript.furthestLevel }
        });
    }

    public void MediumTreatsButton() {
        Mixpanel.SendEvent("IAP Store: Purchase Intent", new Dictionary<string, object> {
            { "Where Opened", "Shop" },
            { "Name of Purchase:", "Box-O-Treats" },
            { "Cost of Pack in USD", "4.99" },
            { "Highest Level", GameStateScript.furthestLevel }
        });
    }

    public void LargeTreatsButton() {
        Mixpanel.SendEvent("IAP Store: Purchase Intent", new Dictionary<string, object> {
            { "Where Opened", "Shop" },
            { "Name of Purchase:", "Barrel-O-Treats" },
            { "Cost of Pack in USD", "9.99" },
            { "Highest Level", GameStateScript.furthestLevel }
        });
    }

    public void MegaTreatsButton() {
        Mixpanel.SendEvent("IAP Store: Purchase Intent", new Dictionary<string, object> {
            { "Where Opened", "Shop" },
            { "Name of Purchase:", "Treat Fur Days" },
            { "Cost of Pack in USD", "19.99" },
            { "Highest Level", GameStateScript.furthestLevel }
        });
    }

    // Finds the next hat
    void FindNextHat() {
        // Wraps round: with 5 hats, index 4 goes back to 0.
        if (hatIndex < hatArray.Length - 1) {
            hatIndex++;
        }
        else {
            hatIndex = 0;
        }

        CurrentItem = hatArray[hatIndex];
    }

    // Finds the next cat
    void FindNextCat() {
        if (catIndex < catArray.Length - 1) {
            catIndex++;
        }
        else {
            catIndex = 0;
        }

        CurrentItem = catArray[catIndex];
    }

    // Finds the previous hat
    void FindPreviousHat() {
        // Wraps backwards: index 0 goes to the last hat.
        if (hatIndex > 0) {
            hatIndex--;
        }
        else {
            hatIndex = hatArray.Length - 1;
        }

        CurrentItem = hatArray[hatIndex];
    }

    // Finds the previous cat
    void FindPreviousCat() {
        if (catIndex > 0) {
            catIndex--;
        }
        else {
            catIndex = catArray.Length - 1;
        }

        CurrentItem = catArray[catIndex];
    }

    // Saves the shop items as well as the heroes (for equipped)-- Coins
    public void SaveGame() {

        // Items won on the wheel are bought first, since their keys are overwritten below.
        CheckWheelUnlocks();

        for (int i = 0; i < catArray.Length; i++) {
            string name = catArray[i].getName();
            bool inShop = catArray[i].getInShop();
            bool equipped = catArray[i].getEquipState();

            // Stored as the strings "true"/"false", which is what LoadGame compares against.
            PlayerPrefs.SetString(name + "_inShop", inShop ? "true" : "false");
            PlayerPrefs.SetString(name + "_equipped", equipped ? "true" : "false");
        }

        for (int i = 0; i < hatArray.Length; i++) {
            string name = hatArray[i].getName();
            bool inShop = hatArray[i].getInShop();
            bool equipped = hatArray[i].getEquipState();

            PlayerPrefs.SetString(name + "_inShop", inShop ? "true" : "false");
            PlayerPrefs.SetString(name + "_equipped", equipped ? "true" : "false");
        }

        // Save the player's coins
        PlayerPrefs.SetInt("coins", GameStateScript.numCoins);

        // Save changes
        PlayerPrefs.Save();
    }

    // Load in the data used for the shop items
    void LoadGame() {
        // A missing key reads as an empty string, so items never saved stay in the shop and
        // unequipped.
        for (int i = 0; i < catArray.Length; i++) {
            string name = catArray[i].getName();
            string inShop = PlayerPrefs.GetString(name + "_inShop");
            string equipped = PlayerPrefs.GetString(name + "_equipped");

            // Load in game settings
            GameStateScript.numCoins = PlayerPrefs.GetInt("coins");

            if (inShop == "false") {
                catArray[i].buyItem();
            }

            if (equipped == "true") {
                catArray[i].equipItem();
            }
        }

        for (int i = 0; i < hatArray.Length; i++) {
            string name = hatArray[i].getName();
            string inShop = PlayerPrefs.GetString(name + "_inShop");
            string equipped = PlayerPrefs.GetString(name + "_equipped");

            // Load in game settings
            GameStateScript.numCoins = PlayerPrefs.GetInt("coins");

            if (inShop == "false") {
                hatArray[i].buyItem();
            }

            if (equipped == "true") {
                hatArray[i].equipItem();
            }
        }
    }

    /// <summary>
    /// Puts every item back in the shop and unequips it, both on disk and in memory; coins are
    /// untouched.
    /// </summary>
    public void ResetShopPlayerPrefs() {
        for (int i = 0; i < catArray.Length; i++) {
            string name = catArray[i].getName();

            PlayerPrefs.SetString(name + "_inShop", "true");
            PlayerPrefs.SetString(name + "_equipped", "false");
            // Restock and uneqip the item!
            catArray[i].sellItem();
            catArray[i].removeItem();

        }

        // Redo it for hats
        for (int i = 0; i < hatArray.Length; i++) {
            string name = hatArray[i].getName();

            PlayerPrefs.SetString(name + "_inShop", "true");
            PlayerPrefs.SetString(name + "_equipped", "false");
            // Restock and uneqip the item!
            hatArray[i].sellItem();
            hatArray[i].removeItem();

        }

        PlayerPrefs.Save();
    }

    // Save the item upon leaving the application
    void OnApplicationQuit() {
        SaveGame();
    }

    /// <summary>
    /// Saves whenever the app is paused, because the process may be stopped afterwards without a
    /// quit event.
    /// </summary>
    private void OnApplicationPause() {
        // Save game on Android pause (in this state it is no longer running)
        SaveGame();
    }

    /// <summary>
    /// A saved int value of 2 under these keys marks an item won on the wheel; the fixed indexes
    /// assume this exact order and length of catArray and hatArray.
    /// </summary>
    void CheckWheelUnlocks() {
        // Unlock the items won on the wheel
        if (PlayerPrefs.GetInt("Chef Kai_inShop") == 2) {
            catArray[14].buyItem();
        }

        if (PlayerPrefs.GetInt("Gangster Kai_inShop") == 2) {
            catArray[12].buyItem();
        }

        if (PlayerPrefs.GetInt("Kid Kai_inShop") == 2) {
            catArray[13].buyItem();
        }

        if (PlayerPrefs.GetInt("Army Kai_inShop") == 2) {
            catArray[15].buyItem();
        }

        if (PlayerPrefs.GetInt("Chef_inShop") == 2) {
            hatArray[13].buyItem();
        }

        if (PlayerPrefs.GetInt("Fedora_inShop") == 2) {
            hatArray[12].buyItem();
        }

        if (PlayerPrefs.GetInt("Spinny Hat_inShop") == 2) {
            hatArray[8].buyItem();
        }

        if (PlayerPrefs.GetInt("Army Hat_inShop") == 2) {
            hatArray[20].buyItem();
        }
    }
}
