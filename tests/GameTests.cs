/*
 * Plays the example Game through typed commands and frames and checks what it shows: moves and
 * turns, the scenario and the cat, item panels and the inventory, the password puzzle, the weight
 * sensor and the end roll. Most tests build a new Game, whose scene load clears what the test
 * before built. Play runs frames after each command until the screen is still, while tests that
 * need a state partway through an animation call Do and Engine.Frame themselves.
 */
using System;
using System.IO;
using System.Reflection;
using Endroll;
using Item;
using Player;
using Scenario;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class: the scene, the singletons and the console are static, so the tests run one at a time.
public class GameTests
{
    /// <summary>
    /// The console writer is swapped for a buffer while action runs and restored in finally, so a
    /// failing assertion inside still leaves later output on the real console.
    /// </summary>
    static string Output(Action action)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); } finally { Console.SetOut(console); }
        return output.ToString();
    }

    static Game Play(Game game, params string[] commands)
    {
        // The first Run gives the new Game's components their Awake and Start before any command;
        // each command must then be one Do knows.
        game.Run();
        foreach (var command in commands)
        {
            Assert.True(game.Do(command));
            game.Run();
        }
        return game;
    }

    static string Panel(Game game, int index, int part) => game.panels.GetChild(index).GetChild(part).GetComponent<Text>().text;
    static Color PanelColor(Game game) => game.panels.GetChild(0).GetComponent<Image>().color;
    static string WindowText(Game game) => game.window.activeSelf ? game.window.GetComponent<Text>().text : null;

    [Fact]
    public void StraightGlidesToTheNodeAheadWithFootsteps()
    {
        var game = Play(new Game());
        Assert.Contains("PlayOneShot: footstep", Output(() => game.Do("straight")));
        // One frame into the move, the player is strictly between the Hall at z 0 and the Corridor
        // at z 2.
        Engine.Frame(Game.FrameTime);
        Assert.InRange(game.player.transform.position.z, 0.01f, 1.99f);
        game.Run();
        Assert.Equal(game.nodes[1], game.player.currentNode);
        Assert.Equal(game.nodes[1].transform.position, game.player.transform.position);
        Assert.Equal(game.nodes[0], game.nodes[1].sNode);
    }

    [Fact]
    public void NoNodeAheadNoMove()
    {
        // Facing West, the Hall has no node ahead, so straight plays no footstep and leaves the
        // player where it was.
        var game = Play(new Game(), "left");
        Assert.Equal("", Output(() => game.Do("straight")));
        Assert.False(game.player.IsMoving);
        Assert.Equal(game.nodes[0], game.player.currentNode);
    }

    [Fact]
    public void TurnsWrapBetweenNorthAndWest()
    {
        var game = Play(new Game(), "left");
        Assert.Equal(Direction.West, game.player.direction);
        Assert.Equal(-1, game.player.transform.forward.x, 3);
        Play(game, "right");
        Assert.Equal(Direction.North, game.player.direction);
        Assert.Equal(1, game.player.transform.forward.z, 3);
    }

    [Fact]
    public void MoveButtonsLockWhileTurning()
    {
        var game = Play(new Game(), "right");
        // One frame into the turn back, every move button is disabled, and another left only
        // prints so. After the turn they are enabled again and the player faces North.
        game.Do("left");
        Engine.Frame(Game.FrameTime);
        Assert.All(game.buttons, b => Assert.False(b.interactable));
        Assert.Contains("disabled", Output(() => game.Do("left")));
        game.Run();
        Assert.All(game.buttons, b => Assert.True(b.interactable));
        Assert.Equal(Direction.North, game.player.direction);
    }

    [Fact]
    public void ScenarioPlaysOnceWithTheCatAndEachMessageOneClickAtATime()
    {
        // get opens the window with the item message first, so after the move the scenario's
        // messages wait behind it. The cat is already shown at the Study, at y 0.35, while the
        // first next only closes the item message.
        var game = Play(new Game(), "get", "straight");
        var catImage = game.cat.GetComponent<SpriteRenderer>();
        Assert.True(ScenarioManager.Instance.IsPlayingScenario);
        Assert.False(game.buttons[0].interactable);
        Assert.Equal(("cat smiling", 1f), (catImage.sprite.name, catImage.color.a));
        Assert.Equal(new Vector3(0, 0.35f, 4), game.cat.transform.position);
        Assert.Equal("かぎ をてにいれた", WindowText(game));
        Play(game, "next");
        Assert.Equal("ニャー", WindowText(game));
        Play(game, "next");
        Assert.Equal("おくの へやに なにか あるよ", WindowText(game));
        Play(game, "next");
        Assert.Null(WindowText(game));
        Assert.Equal(0, catImage.color.a);
        Assert.False(ScenarioManager.Instance.IsPlayingScenario);
        Assert.True(game.buttons[0].interactable);
        // Four right turns bring the player back to facing North on the Corridor, but that event
        // has played already.
        Play(game, "right", "right", "right", "right");
        Assert.False(ScenarioManager.Instance.IsPlayingScenario);
    }

    [Fact]
    public void CatHidesChangesImageFadesAndFacesTheCamera()
    {
        var game = Play(new Game(), "left");
        var catImage = game.cat.GetComponent<SpriteRenderer>();
        // The cat starts with no sprite and alpha 0. An index past the two sprites gives no
        // sprite, and a zero-length fade in reaches full alpha inside StartCoroutine.
        Assert.Equal((null, 0f), (catImage.sprite, catImage.color.a));
        game.cat.ChangeImage(0);
        Assert.Equal("cat sitting", catImage.sprite.name);
        game.cat.ChangeImage(2);
        Assert.Null(catImage.sprite);
        game.cat.StartCoroutine(game.cat.FadeIn(0));
        Assert.Equal(1, catImage.color.a);
        game.cat.StartCoroutine(game.cat.FadeOut(1));
        // A 0.5 s frame halfway into a 1 s fade out leaves alpha near 0.5.
        Engine.Frame(0.5f);
        Assert.InRange(catImage.color.a, 0.4f, 0.6f);
        game.cat.Move(new Vector3(1, 0, 1));
        Assert.Equal(new Vector3(1, 0.35f, 1), game.cat.transform.position);
        Assert.Equal(-1, game.cat.transform.forward.x, 3);
    }

    [Fact]
    public void GetItemStacksItsPanelAndSaysItsItemName()
    {
        var game = Play(new Game(), "get");
        // A single item shows an empty count; a second item of the same code joins that panel as
        // x2 instead of adding another panel.
        Assert.Equal(("かぎ", ""), (Panel(game, 0, 0), Panel(game, 0, 1)));
        Assert.Equal("かぎ をてにいれた", WindowText(game));
        Play(game, "get");
        Assert.Equal(1, game.panels.childCount);
        Assert.Equal("x2", Panel(game, 0, 1));
    }

    [Fact]
    public void SelectTogglesTheSelectedItemAndItsColour()
    {
        var game = Play(new Game(), "get", "select 1");
        Assert.Equal(1, ItemPanelManager.Instance.NowSelectedItem.itemCode);
        Assert.Equal(Game.SelectedColor, PanelColor(game));
        game.Do("select 1");
        Assert.Null(ItemPanelManager.Instance.NowSelectedItem);
        Assert.Equal(new Color(1, 1, 1, 1), PanelColor(game));
    }

    [Fact]
    public void UseTakesOneAndTheLastTakesThePanelAndTheSelection()
    {
        var game = Play(new Game(), "get", "get", "select 1", "use");
        var key = new KeyItem(1, "かぎ", null);
        // Two keys less one use leave one, shown with an empty count. The next use removes the
        // panel and the selection, and after that UseItem fails either way.
        Assert.Equal("", Panel(game, 0, 1));
        Assert.True(ItemPanelManager.Instance.UseItem(key, false));
        Assert.Equal(1, ItemPanelManager.Instance.ItemInventory.GetItemCount(key));
        game.Do("use");
        Assert.Equal(0, game.panels.childCount);
        Assert.Null(ItemPanelManager.Instance.NowSelectedItem);
        Assert.False(ItemPanelManager.Instance.UseItem(key, true));
        Assert.False(ItemPanelManager.Instance.UseItem(key, false));
    }

    [Fact]
    public void PasswordOnThePuzzleNodeGivesTheRewardOnce()
    {
        // After walking to the Study and clicking through both messages: button 1 is pressed
        // twice, so its word goes 0, 1, 2; button 2 once, to 1; button 3 three times, wrapping to
        // 0, so it shows ねこ again.
        var game = Play(new Game(), "straight", "next", "next", "straight", "press 1", "press 1", "press 2", "press 3", "press 3", "press 3");
        Assert.Equal("ねこ", game.passwordButtons[2].GetComponent<Text>().text);
        Assert.Equal(1, game.panels.childCount);
        Assert.Equal(("ねこのメダル", ""), (Panel(game, 0, 0), Panel(game, 0, 1)));
    }

    [Fact]
    public void PasswordGivesNothingElsewhereOrWhenWrong()
    {
        var game = Play(new Game(), "press 1", "press 1", "press 2");
        Assert.Equal(0, game.panels.childCount);
        // A second press on button 2 moves its word on to 2, so the same walk to the Study brings
        // no medal.
        Play(game, "press 2", "straight", "next", "next", "straight");
        Assert.Equal(game.nodes[2], game.player.currentNode);
        Assert.Equal(0, game.panels.childCount);
    }

    [Fact]
    public void WeightSensorLogsTrueForAWeightTaggedFinish()
    {
        var game = Play(new Game());
        // Only the Finish tag makes the sensor log; Player prints nothing.
        Assert.Equal("True", Output(() => game.Do("drop Finish")).Trim());
        Assert.Equal("", Output(() => game.Do("drop Player")));
    }

    [Theory]
    [InlineData(true, "happy")]
    [InlineData(false, "bad")]
    public void EndrollPlaysScrollsFadesAndLoadsTheNextScene(bool isHappy, string kind)
    {
        var roll = Game.Endroll(isHappy);
        // Each frame is a whole second. The first one starts the music, shows the background and
        // moves the text up 0.2 of the screen height, 216 of 1080.
        var output = Output(() => Engine.Frame(1));
        Assert.Equal($"AudioSource.Play: {kind} music", output.Trim());
        Assert.Equal($"{kind} background", roll.backGround.sprite.name);
        Assert.Equal(0.2f * Screen.height, roll.transform.position.y, 1);
        for (var second = 0; second < 5; second++) Engine.Frame(1);
        // Five more seconds bring the text to the screen height at full volume. The volume is 0.5
        // one second later and 0 four seconds after that, while the scene-change coroutine stays
        // the same object.
        Assert.Equal((Screen.height, 1f), (roll.transform.position.y, roll.bgm.volume));
        Engine.Frame(1);
        Assert.Equal(0.5f, roll.bgm.volume, 3);
        var sceneChange = typeof(ViewEndroll).GetField("endRollCoroutine", BindingFlags.NonPublic | BindingFlags.Instance);
        var started = sceneChange.GetValue(roll);
        for (var second = 0; second < 4; second++) Engine.Frame(1);
        Assert.Equal(0, roll.bgm.volume);
        Assert.Same(started, sceneChange.GetValue(roll));
        Assert.True(roll != null);
        // The next frame loads Title, which destroys the roll's object, so roll then compares
        // equal to null.
        Assert.Equal("SceneManager.LoadScene: Title", Output(() => Engine.Frame(1)).Trim());
        Assert.True(roll == null);
    }

    [Fact]
    public void InventoryCountsStacksAndKeyItemsAreEqualByCode()
    {
        var key = new KeyItem(1, "かぎ", null);
        // KeyItems are equal by code alone, whatever their names, and never equal to null.
        Assert.Equal(key, new KeyItem(1, "べつのなまえ", null));
        Assert.NotEqual(key, new KeyItem(2, "かぎ", null));
        Assert.False(key.Equals(null));
        var inventory = new ItemInventory();
        inventory.AddItem(key);
        // AddItem returns the entry for that code: a second key makes 2, and a new code starts at
        // 1. Removing works while any are left and fails after that, and an emptied code restarts
        // at 1.
        Assert.Equal(2, inventory.AddItem(new KeyItem(1, "かぎ", null)).count);
        Assert.Equal(1, inventory.AddItem(new KeyItem(2, "メダル", null)).count);
        Assert.True(inventory.RemoveItem(key));
        Assert.True(inventory.RemoveItem(key));
        Assert.False(inventory.RemoveItem(key));
        Assert.Equal(0, inventory.GetItemCount(key));
        Assert.Equal(1, inventory.AddItem(key).count);
        Assert.False(inventory.RemoveItem(new KeyItem(3, "なし", null)));
    }
}
