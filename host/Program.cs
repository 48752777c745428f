// The start command's example (the host's part, not the game): starts the game as Unity would
// (scene 0, then frame after frame), goes from the title to level 1 and plays a few seconds of it,
// touching the screen and reporting the contacts a physics engine would (a wave under the falling
// player, a coin it passes), then prints the distance and coins.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        Engine.Reset();
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "surf-example-prefs.json");
        ServiceLog.FilePath = Path.Combine(Path.GetTempPath(), "surf-example-analytics.jsonl");
        File.Delete(PlayerPrefs.FilePath);
        File.Delete(ServiceLog.FilePath);
        Engine.Reset();
        Scenes.Register();
        Engine.Boot();
        Engine.Run(1f);

        Console.WriteLine("== title: Start, then skip the story");
        UnityEngine.Object.FindObjectsOfType(typeof(StartMenuScript)).Cast<StartMenuScript>().First().StartButton();
        Engine.Run(1f);
        GUI.Click(GameStateScript.screenWidth * 0.05f, GameStateScript.screenHeight * 0.05f);
        Engine.Frame();
        Console.WriteLine("== scene: " + Application.loadedLevelName + "; the loading bar fills");
        Engine.Run(6f);
        Console.WriteLine("== scene: " + Application.loadedLevelName + ", level " + (GameStateScript.currentLevel + 1));

        TutorialPopUp popUp = UnityEngine.Object.FindObjectsOfType(typeof(TutorialPopUp)).Cast<TutorialPopUp>().First();
        Console.WriteLine("== tutorial pop-up: \"" + popUp.PopUpTextBox.text + "\"; Continue, Continue");
        popUp.ContinueButton();
        popUp.ContinueButton();
        Player player = GameObject.FindWithTag("Player").GetComponent<Player>();
        for (int frame = 0; frame < 300; frame++)
        {
            if (frame % 100 < 20) Input.Touch(Screen.width * 0.75f, Screen.height * 0.3f);
            else Input.touches.Clear();
            ReportContacts(player);
            Engine.Frame();
        }
        Console.WriteLine("== after 6 s of level 1: " + player.getDistanceTraveled() + " meters, " + player.getCoinCount() + " coins, "
            + player.getBounceCount() + " bounces");
        Engine.Quit();
        Console.WriteLine(Engine.Exceptions.Count == 0 ? "== no exception was logged" : "== " + Engine.Exceptions.Count + " exceptions were logged");
        return Engine.Exceptions.Count == 0 ? 0 : 1;
    }

    /// <summary>What a physics engine would report this frame: the wave under a falling player, and the coins it touches.</summary>
    static void ReportContacts(Player player)
    {
        Vector3 p = player.transform.position;
        if (p.y < -2.5f && player.GetComponent<Rigidbody>().velocity.y < 0)
        {
            GameObject wave = GameObject.FindGameObjectsWithTag("wave").OrderBy(w => Mathf.Abs(w.transform.position.x - p.x)).FirstOrDefault();
            if (wave != null) player.gameObject.SendMessage("OnCollisionEnter", new Collision(wave.GetComponent<Collider>()));
        }
        foreach (GameObject coin in GameObject.FindGameObjectsWithTag("coin"))
            if (Vector3.Distance(coin.transform.position, p) < 2f) player.gameObject.SendMessage("OnTriggerEnter", coin.GetComponent<Collider>());
    }
}
