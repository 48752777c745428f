/*
 * Loads the Game scene and plays ten seconds of engine time as the host scene would. It then
 * checks level one: no exceptions, a Game:Play event naming the default cat and hat, twelve wave
 * prefabs, enemy pools of three, and camera and player past 20.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameSceneTests : World
{
    [Fact]
    public void LevelOnePlaysTenSecondsThroughTheHostSetUp()
    {
        // Set before loading so level one runs at once instead of waiting on the tutorial pop-up
        // menu.
        PlayerPrefs.SetInt("alreadyplaying", 1);
        Load("Game");
        Camera cam = Camera.main;
        float camStart = cam.transform.position.x;

        Engine.Run(10f);

        Assert.Empty(Engine.Exceptions);
        Assert.Contains(Events(), e => e.Contains("\"event\":\"Game:Play\"") && e.Contains("\"Cat used\":\"Default\"") && e.Contains("\"Hat used\":\"Default\""));
        Assert.Equal(12, GameObject.FindGameObjectsWithTag("wave").Count(w => w.name.StartsWith("wave prefab")));
        EnemyScript enemies = Find<EnemyScript>();
        Assert.All(enemies.enemies, pool => Assert.Equal(3, pool.Count));
        Assert.True(cam.transform.position.x > camStart + 20);
        Assert.True(GameObject.FindWithTag("Player").GetComponent<Player>().getDistanceTraveled() > 20);
    }
}
