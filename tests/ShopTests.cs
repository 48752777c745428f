/*
 * Drives the shop and reward wheel through whole scenes, checking coins, ownership, equipped
 * looks, analytics events and what survives a restart. Each test starts from World's fresh prefs
 * and engine and seeds PlayerPrefs. It then calls the scripts' button handlers directly and
 * advances frames before asserting, so frame-driven changes have run. Shop tests enter through
 * OpenShop and wheel tests through LoadWheel; after MenuTests.Restart the shop is looked up again.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : World
{
    /// <summary>
    /// Set by OpenShop and reassigned after each restart, so assertions read the ShopScript in the
    /// current scene.
    /// </summary>
    ShopScript shop;

    /// <summary>
    /// Coins are written before Load so the balance is in place when the scene starts; the two
    /// frames after ShopButton let the canvas and item texts update.
    /// </summary>
    void OpenShop(int coins)
    {
        PlayerPrefs.SetInt("coins", coins);
        Load("LevelMap");
        shop = Find<ShopScript>();
        Find<LevelMapScript>().ShopButton();
        Engine.Frames(2);
    }

    /// <summary>
    /// Tells which skin is worn by the texture name on the cat's material, e.g. "rainbowKai" once
    /// Groovy Kai is equipped.
    /// </summary>
    static string Skin() => GameObject.FindWithTag("catModel").GetComponent<Renderer>().material.GetTexture("_MainTex").name;
    /// <summary>
    /// Names of every hat-tagged object, e.g. "fezKai", or "hatlessKai" when no hat is equipped.
    /// </summary>
    static string[] Hats() => GameObject.FindGameObjectsWithTag("HatModel").Select(h => h.name).ToArray();
    bool Interactable(GameObject button) => button.GetComponent<Button>().interactable;

    [Fact]
    public void ShopBrowsesBuysEquipsAndKeepsItAllThroughARestart()
    {
        OpenShop(500);
        Assert.True(shop.shopCanvas.activeSelf);
        Assert.Equal(new[] { "Ninja Kai", "200", "Ninja Kai" }, new[] { shop.itemName.text, shop.itemCost.text, shop.powerUpText.text });
        Assert.Single(Events(), e => e.Contains("Shop:Opened"));
        // One Left then two Rights nets one step right of the opening item.
        shop.LeftButton();
        Assert.Equal("Space Kai", shop.itemName.text);
        shop.RightButton();
        shop.RightButton();
        Assert.Equal("Groovy Kai", shop.itemName.text);
        Assert.True(Interactable(shop.newPurrchaseButton));
        shop.PurrchaseButton();
        Engine.Frame();
        // The purchase takes the balance from 500 to 300.
        Assert.Equal(300, GameStateScript.numCoins);
        Assert.Equal("Owned", shop.itemCost.text);
        Assert.True(shop.newEquipButton.activeSelf && !shop.newPurrchaseButton.activeSelf);
        shop.EquipButton();
        Engine.Frame();
        Assert.Equal("Groovy Kai", GameStateScript.getSkinEquip());
        Assert.Equal("rainbowKai", Skin());
        Assert.True(shop.newRemoveButton.activeSelf);
        shop.HatsButton();
        shop.LeftButton();
        Assert.Equal(new[] { "Fez Hat", "100" }, new[] { shop.itemName.text, shop.itemCost.text });
        shop.PurrchaseButton();
        shop.EquipButton();
        Engine.Frame();
        // Buying the Fez Hat at 100 takes 300 down to 200.
        Assert.Equal(200, GameStateScript.numCoins);
        Assert.Equal(new[] { "fezKai" }, Hats());

        // The second half checks that the coins, owned flags, equip choices and visible looks were
        // reloaded from saved prefs.
        MenuTests.Restart("LevelMap");
        shop = Find<ShopScript>();
        Find<LevelMapScript>().ShopButton();
        Engine.Frames(2);
        Assert.Equal(200, GameStateScript.numCoins);
        Assert.True(!shop.catArray[1].inShop && shop.catArray[1].equipped && !shop.hatArray[0].inShop && shop.hatArray[0].equipped);
        Assert.Equal("rainbowKai", Skin());
        Assert.Equal(new[] { "fezKai" }, Hats());
        shop.HatsButton();
        shop.LeftButton();
        // Removing the equipped Fez Hat clears the item equip and brings back the equip button.
        shop.RemoveButton();
        Engine.Frame();
        Assert.Null(GameStateScript.getItemEquip());
        Assert.Equal(new[] { "hatlessKai" }, Hats());
        Assert.True(shop.newEquipButton.activeSelf);
        // Closing the shop loads the Game scene after a few frames, and the skin carries over.
        shop.ShopCloseButton();
        Engine.Frames(3);
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Equal("rainbowKai", Skin());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WithTooFewCoinsOrWithTreatsThePurchaseButtonIsNotInteractable()
    {
        // 150 coins is below the 200 price of the opening cat, so the button is disabled. Calling
        // its handler anyway buys nothing but logs an intent with "N".
        OpenShop(150);
        Assert.False(Interactable(shop.newPurrchaseButton));
        shop.PurrchaseButton();
        Assert.True(shop.catArray[0].inShop);
        Assert.Equal(150, GameStateScript.numCoins);
        Assert.Contains(Events(), e => e.Contains("Shop:Purchase Intent") && e.Contains("\"N\""));
        shop.HatsButton();
        Engine.Frame();
        Assert.True(Interactable(shop.newPurrchaseButton));
        // Treats mode prices items in treats, here 1, and swaps which currency button is enabled.
        shop.TreatsButton();
        Engine.Frame();
        Assert.Equal("1", shop.itemCost.text);
        Assert.True(shop.treatsIndicator.activeSelf && Interactable(shop.newCoinsButton.gameObject));
        Assert.False(Interactable(shop.newPurrchaseButton) || Interactable(shop.newTreatsButton.gameObject));
        shop.CoinsButton();
        Engine.Frame();
        Assert.Equal("100", shop.itemCost.text);
        Assert.False(shop.treatsIndicator.activeSelf);
    }

    [Fact]
    public void EquippingReplacesTheSameKindOnlyAndResetRestocksEverything()
    {
        // Three purchases and three equips, after which the balance shows 500 of the 1000 were
        // spent. Equipping a second cat unequips the first while the hat stays on.
        OpenShop(1000);
        shop.PurrchaseButton();
        shop.EquipButton();
        shop.RightButton();
        shop.PurrchaseButton();
        shop.HatsButton();
        shop.PurrchaseButton();
        shop.EquipButton();
        shop.CatsButton();
        shop.LeftButton();
        shop.EquipButton();
        Engine.Frames(2);
        Assert.False(shop.catArray[0].equipped);
        Assert.True(shop.catArray[1].equipped && shop.hatArray[1].equipped);
        Assert.Equal(new[] { "Groovy Kai", "Top Hat" }, new[] { GameStateScript.getSkinEquip(), GameStateScript.getItemEquip() });
        Assert.Equal(500, GameStateScript.numCoins);

        // The reset clears ownership and equips but leaves the coin balance at 500.
        shop.ResetShopPlayerPrefs();
        MenuTests.Restart("LevelMap");
        shop = Find<ShopScript>();
        Assert.True(shop.catArray.Concat(shop.hatArray).All(i => i.inShop && !i.equipped));
        Assert.Null(GameStateScript.getSkinEquip());
        Assert.Equal(500, GameStateScript.numCoins);
    }

    [Fact]
    public void TheTreatsMenuTogglesAndItsPacksSendTheirIntent()
    {
        // BuyTreatsButton toggles the treats canvas. Each pack handler logs a purchase intent
        // naming its pack.
        OpenShop(0);
        shop.BuyTreatsButton();
        Engine.Frame();
        Assert.True(shop.treatsCanvas.activeSelf);
        shop.SmallTreatsButton();
        shop.MediumTreatsButton();
        shop.LargeTreatsButton();
        shop.MegaTreatsButton();
        string[] packs = { "Individual Treats", "Box-O-Treats", "Barrel-O-Treats", "Treat Fur Days" };
        Assert.All(packs, p => Assert.Contains(Events(), e => e.Contains("IAP Store: Purchase Intent") && e.Contains(p)));
        shop.BuyTreatsButton();
        Engine.Frame();
        Assert.False(shop.treatsCanvas.activeSelf);
        // An Opened event is logged on both presses, the closing one included.
        Assert.Equal(2, Events().Count(e => e.Contains("IAP Store: Opened")));
    }

    /// <summary>
    /// Writes the flag and coins before loading Game and returns the scene's RewardWheel.
    /// </summary>
    RewardWheel LoadWheel(int coins)
    {
        PlayerPrefs.SetInt("alreadyplaying", 1);
        PlayerPrefs.SetInt("coins", coins);
        Load("Game");
        return Find<RewardWheel>();
    }

    [Fact]
    public void TheWheelSpinsSlowsAndPaysTheBandItStopsIn()
    {
        RewardWheel wheel = LoadWheel(10);
        Player player = Find<Player>();
        // Runs frames until the ad panel shows, capped at 1000. Declining it then reveals the
        // wheel button.
        for (int i = 0; i < 1000 && !player.adpanel.activeSelf; i++) Engine.Frame();
        player.OnClickno();
        Engine.Frame();
        Assert.True(wheel.rewardWheelButton.activeSelf);
        // Opening the wheel requests one ad, logs the click and plays the reward music unmuted.
        wheel.showWheel();
        Assert.Equal(1, ChartBoostScript.AdsRequested);
        Assert.Contains(Events(), e => e.Contains("Ad Button Clicked"));
        Assert.True(wheel.wheelCanvasPanel.activeSelf);
        Assert.False(wheel.prizePopup.activeSelf);
        AudioSource music = Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Single(a => a.clip?.name == "rewardClip");
        Assert.True(music.isPlaying && !music.mute);

        // Seeding fixes the spin's random draw, so the stop angle and prize repeat from run to
        // run.
        Random.InitState(3);
        wheel.SpinTheWheel();
        HingeJoint2D joint = wheel.theWheel.GetComponent<HingeJoint2D>();
        Assert.True(joint.useMotor);
        Assert.False(Interactable(wheel.exitButton));
        // Half a second in, the motor holds the wheel at 250.
        Engine.Run(0.5f);
        Assert.Equal(250f, joint.jointSpeed);
        int frames = 0;
        while (!wheel.prizePopup.activeSelf && frames++ < 2000) Engine.Frame();
        Assert.False(joint.useMotor);
        Assert.InRange(joint.jointSpeed, 40f, 45f);
        Assert.InRange(wheel.theWheel.transform.eulerAngles.z, 315f, 360f);
        Assert.Equal("You won the Kid Kai Skin!", wheel.prizeText.GetComponent<Text>().text);
        Assert.True(Interactable(wheel.exitButton));

        wheel.exitWheel();
        Assert.False(wheel.wheelCanvasPanel.activeSelf);
        Assert.True(music.mute);
        // The won skin is saved to the prefs file with the value 2.
        Assert.Contains("\"Kid Kai_inShop\":2", System.IO.File.ReadAllText(PlayerPrefs.FilePath));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EachBandPaysItsPrizeAndWonItemsShowAsOwnedInTheShop()
    {
        RewardWheel wheel = LoadWheel(100);
        Find<Player>().coinCount = 30;
        Text said = wheel.prizeText.GetComponent<Text>();
        (float angle, int coins, string text)[] bands = {
            (45, 105, "You won 5 Coins!"), (90, 135, "You won 60 Coins!"), (135, 255, "You won 150 Coins!"),
            (225, 275, "You won 20 Coins!"), (270, 325, "You won 50 Coins!"), (315, 595, "You won 300 Coins!") };
        foreach (var band in bands)
        {
            // Balances are cumulative because the bands are paid back to back, so 100 becomes 105
            // after the 5-coin band.
            wheel.SetupWinDisplay(band.angle);
            Assert.Equal(band.text, said.text);
            Assert.Equal(band.coins, GameStateScript.numCoins);
        }
        // With all four skins marked as won, the 360 band pays the compPhrase text instead, and
        // the balance goes from 595 to 620.
        foreach (string skin in new[] { "Chef Kai", "Gangster Kai", "Kid Kai", "Army Kai" }) PlayerPrefs.SetInt(skin + "_inShop", 2);
        wheel.SetupWinDisplay(360);
        Assert.Equal(wheel.compPhrase, said.text);
        Assert.Equal(620, GameStateScript.numCoins);
        // Seed 1 makes the 180 band pick the Chef Hat.
        Random.InitState(1);
        wheel.SetupWinDisplay(180);
        Assert.Equal("You won the Chef Hat!", said.text);
        wheel.exitWheel();

        MenuTests.Restart("LevelMap");
        Engine.Pause(true);
        MenuTests.Restart("LevelMap");
        shop = Find<ShopScript>();
        Find<LevelMapScript>().ShopButton();
        Engine.Frame();
        // Cats 12 to 15 and hat 13 leave the shop, matching the four skins marked won and the hat
        // won above.
        Assert.Equal(new[] { 12, 13, 14, 15 }, Enumerable.Range(0, 17).Where(i => !shop.catArray[i].inShop));
        Assert.Equal(new[] { 13 }, Enumerable.Range(0, 24).Where(i => !shop.hatArray[i].inShop));
        Assert.Empty(Engine.Exceptions);
    }
}
