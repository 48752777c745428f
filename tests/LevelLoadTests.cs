/*
 * Builds only what LevelEditor needs by hand: a GameController-tagged state, a Player-tagged
 * object, a HUD with a level label and a container holding one level at index 6. One frame later,
 * GameStateScript must hold that level's goal and amount, and the label must show its one-based
 * number.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelLoadTests : World
{
    [Fact]
    public void LevelEditorRaisesTheLevelLoadAtStart()
    {
        Level level = new Level { LevelNumber = 7, TypeOfGoal = GoalType.CollectNumCoins, Amount = 33 };
        LevelContainer container = new LevelContainer();
        container.Levels[6] = level;
        GameStateScript.currentLevel = 6;
        GameStateScript state = new GameObject("state") { tag = "GameController" }.AddComponent<GameStateScript>();
        new GameObject("player") { tag = "Player" };
        hudScript hud = new GameObject("hud").AddComponent<hudScript>();
        hud.currentLevel = new GameObject("label").AddComponent<Text>();
        new GameObject("editor").AddComponent<LevelEditor>().Container = container;

        Engine.Frame();

        Assert.Equal(GoalType.CollectNumCoins, state.endRequirement);
        Assert.Equal(33f, state.amount);
        Assert.Equal(6, GameStateScript.currentLevel);
        Assert.Equal("Level 7", hud.currentLevel.text);
    }
}
