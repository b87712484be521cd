// The example: does what Unity's scene and input would do. It builds the scenes in code as scene files
// would hold them (blank placeholder art), runs frames, and turns one typed command a line into a click.
using System;
using System.Collections.Generic;
using System.Linq;
using Cat;
using Endroll;
using Item;
using Player;
using Puzzle;
using Scenario;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game
{
    /// <summary>
    /// One frame of play is 1/30 s, so Run's cap of 900 frames is 30 s and Main's end-roll cap of
    /// 3600 frames is 120 s.
    /// </summary>
    public const float FrameTime = 1 / 30f;
    /// <summary>
    /// Printed after any line Do rejects. It lists Do's words plus the end-roll and quit lines that
    /// Main handles itself, so a new case in Do belongs here too.
    /// </summary>
    public const string Commands = "straight, left, right, next, get, use, select N, press N, drop TAG, endroll happy, endroll bad, quit";
    /// <summary>
    /// Given to the item panel prefab as its selected colour. View and the tests know a panel is
    /// selected only because its base Image has exactly this colour.
    /// </summary>
    public static readonly Color SelectedColor = new Color(1, 0.8f, 0, 1);

    public readonly List<MapNode> nodes = new List<MapNode>();
    public readonly List<Button> buttons = new List<Button>();
    public readonly List<PasswordButton> passwordButtons = new List<PasswordButton>();
    public readonly PlayerController player;
    public readonly PlayerMoveUI moveUI;
    public readonly CatController cat;
    public readonly GameObject window;
    public readonly TextWindowsManager textWindow;
    public readonly Transform panels;
    public readonly ItemGetTest itemGet;
    public readonly ItemUseTest itemUse;
    public readonly WeightJudge weightJudge;

    /// The game scene: Hall, Corridor and Study in a row to the north; the event on the Corridor facing North,
    /// the cat on the Study, and the password puzzle on the Study.
    public Game()
    {
        // Loading the scene unloads what the previous Game or end roll built. No Awake or Start
        // below runs until the first Engine.Frame, which is why every field is set here
        // beforehand, as a scene file would.
        SceneManager.LoadScene("Game");
        foreach (var name in new[] { "Hall", "Corridor", "Study" })
        {
            var node = new GameObject(name).AddComponent<MapNode>();
            // Nodes sit 2 units apart along z: Hall at 0, Corridor at 2, Study at 4.
            node.transform.position = new Vector3(0, 0, 2 * nodes.Count);
            nodes.Add(node);
        }
        nodes[0].nNode = nodes[1]; // the ways back are MapNode.OnValidate's part
        nodes[1].nNode = nodes[2];

        var playerObject = new GameObject("Player");
        playerObject.AddComponent<Camera>();
        playerObject.AddComponent<AudioSource>();
        // Set finds a field by its name at run time and returns the component, so calls chain. The
        // names must match the fields of PlayerController exactly.
        player = playerObject.AddComponent<PlayerController>().Set("currentNode", nodes[0]).Set("moveTime", 0.5f)
            .Set("moveCurve", AnimationCurve.Linear(0, 0, 1, 1)).Set("ashioto", new AudioClip { name = "footstep" });

        // Their order fixes the indices Do uses: 0 Straight, 1 Left, 2 Right. View reads only
        // Straight to report whether moves are enabled.
        foreach (var name in new[] { "Straight", "Left", "Right" }) buttons.Add(new GameObject(name).AddComponent<Button>());
        moveUI = new GameObject("MoveUI").AddComponent<PlayerMoveUI>().Set("buttons", buttons);

        var catObject = new GameObject("Cat");
        catObject.AddComponent<SpriteRenderer>();
        cat = catObject.AddComponent<CatController>().Set("sprites", new List<Sprite> { new Sprite { name = "cat sitting" }, new Sprite { name = "cat smiling" } });
        window = new GameObject("TextWindow");
        // The Text sits on the window object itself, so View reads the message from it and shows
        // it only while the window is active.
        textWindow = new GameObject("TextWindowsManager").AddComponent<TextWindowsManager>().Set("window", window).Set("messageText", window.AddComponent<Text>());
        var scenarioEvent = new ScenarioEvent { node = nodes[1], direction = Direction.North, catImage = 1, catNode = nodes[2] };
        scenarioEvent.messages.AddRange(new[] { "ニャー", "おくの へやに なにか あるよ" });
        new GameObject("ScenarioManager").AddComponent<ScenarioManager>().Set("events", new List<ScenarioEvent> { scenarioEvent }).Set("cat", cat);

        var key = new ItemData { itemCode = 1, itemName = "かぎ", image = new Sprite { name = "key" } };
        var medal = new ItemData { itemCode = 2, itemName = "ねこのメダル", image = new Sprite { name = "medal" } };
        // The prefab's children are made in the order Name, Count, Image. Each copied panel
        // therefore has its name text at child 0 and its count text at child 1, which View and the
        // tests read by index. The base Image on the root carries the selected colour.
        var prefab = new GameObject("ItemContent");
        var content = prefab.AddComponent<ItemContent>().Set("itemNameText", Part<Text>("Name", prefab)).Set("countText", Part<Text>("Count", prefab))
            .Set("itemImage", Part<Image>("Image", prefab)).Set("baseImage", prefab.AddComponent<Image>()).Set("selectedColor", SelectedColor);
        panels = new GameObject("ItemPanel").transform;
        new GameObject("ItemPanelManager").AddComponent<ItemPanelManager>().Set("contentParent", panels).Set("itemContentPrefab", content);
        itemGet = new GameObject("GetButton").AddComponent<ItemGetTest>().Set("itemData", key);
        itemUse = new GameObject("UseButton").AddComponent<ItemUseTest>().Set("itemData", key);

        var puzzle = new GameObject("PasswordPuzzle");
        for (var i = 1; i <= 3; i++)
        {
            // Each password button lives on its own child of the puzzle, with its Text on the same
            // object, so View finds the word through GetComponent<Text>.
            var wordText = Part<Text>($"PasswordButton{i}", puzzle);
            passwordButtons.Add(wordText.gameObject.AddComponent<PasswordButton>().Set("wordText", wordText));
        }
        var groupe = puzzle.AddComponent<PasswordButtonGroupe>().Set("buttons", passwordButtons).Set("wordList", new List<string> { "ねこ", "いぬ", "とり" })
            .Set("password", "210").Set("puzzleAvailabileNode", nodes[2]);
        puzzle.AddComponent<PuzzleManager>().Set("puzzleBase", groupe).Set("rewardItem", medal);
        weightJudge = new GameObject("WeightSensor").AddComponent<WeightJudge>();
    }

    static T Part<T>(string name, GameObject parent) where T : Component
    {
        var part = new GameObject(name);
        part.transform.parent = parent.transform;
        return part.AddComponent<T>();
    }

    /// The end-roll scene.
    public static ViewEndroll Endroll(bool happy)
    {
        // Loading the end-roll scene unloads everything the Game built, so the Game must not be
        // used after this call; Main returns once the roll ends.
        SceneManager.LoadScene("Endroll");
        var roll = new GameObject("EndrollText").AddComponent<ViewEndroll>();
        roll.isHappy = happy;
        roll.textScrollSpeed = 0.2f;
        roll.limitPosition = 0.9f;
        roll.scene = "Title";
        roll.backGround = new GameObject("BackGround").AddComponent<Image>();
        roll.happyImage = new Sprite { name = "happy background" };
        roll.badImage = new Sprite { name = "bad background" };
        roll.bgm = new GameObject("Music").AddComponent<AudioSource>();
        roll.happyBgm = new AudioClip { name = "happy music" };
        roll.badBgm = new AudioClip { name = "bad music" };
        return roll;
    }

    /// Does what a player does for one command; false when it is not a command.
    public bool Do(string command)
    {
        // Repeated spaces are dropped, so "select  2" still works. An empty line gives no words,
        // FirstOrDefault gives null, and default answers false.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The second word, read as a 1-based number, becomes a 0-based index: "select 2" gives 1.
        // A missing or non-numeric word gives -1, which the guards below reject.
        var index = words.Length > 1 && int.TryParse(words[1], out var number) ? number - 1 : -1;
        switch (words.FirstOrDefault())
        {
            // Moves go through Click so that a disabled button ignores the command, as the UI
            // would, though Do still returns true.
            case "straight": Click(buttons[0], moveUI.OnClickStraight); break;
            case "left": Click(buttons[1], moveUI.OnClickLeft); break;
            case "right": Click(buttons[2], moveUI.OnClickRight); break;
            case "next": textWindow.OnClick(); break;
            case "get": itemGet.OnClick(); break;
            case "use": itemUse.OnClick(); break;
            // A failing guard falls through to default, so "select 3" with two panels, or "press
            // 4", counts as an unknown command.
            case "select" when index >= 0 && index < panels.childCount: panels.GetChild(index).GetComponent<ItemContent>().OnClick(); break;
            case "press" when index >= 0 && index < passwordButtons.Count: passwordButtons[index].OnClick(); break;
            // A new object with the typed tag is handed straight to the sensor's collision method,
            // as if it had landed there; the object stays in the scene.
            case "drop" when words.Length > 1: weightJudge.OnCollisionEnter2D(new Collision2D(new GameObject("Weight") { tag = words[1] })); break;
            default: return false;
        }
        return true;
    }

    static void Click(Button button, Action onClick)
    {
        if (button.interactable) onClick();
        else Console.WriteLine($"the {button.gameObject.name} button is disabled");
    }

    /// Runs frames until the screen has not changed for 10 frames (at most 30 s of play) and returns it.
    public string Run()
    {
        var screen = View();
        // still counts frames in a row whose View equals the one before, and any change resets it.
        // A move therefore keeps the loop going until it ends, then 10 more frames. A wait that
        // changes nothing on screen for 10 frames also ends the run.
        for (int frame = 0, still = 0; frame < 900 && still < 10; frame++)
        {
            Engine.Frame(FrameTime);
            var last = screen;
            screen = View();
            still = screen == last ? still + 1 : 0;
        }
        return screen;
    }

    /// <summary>
    /// Run compares this snapshot to detect change, and Main prints it, so state left out of it is
    /// neither shown nor keeps Run going.
    /// </summary>
    public string View()
    {
        var catImage = cat.GetComponent<SpriteRenderer>();
        var lines = new List<string>
        {
            $"player: {player.currentNode.gameObject.name}, facing {player.direction} {player.transform.forward}, at {player.transform.position}",
            $"move buttons: {(buttons[0].interactable ? "enabled" : "disabled")}",
            $"cat: {catImage.sprite?.name ?? "no image"}, alpha {catImage.color.a:F2}, at {cat.transform.position}",
            "password buttons: " + string.Join(" | ", passwordButtons.Select(b => b.GetComponent<Text>().text)),
        };
        if (window.activeSelf) lines.Add("window: " + window.GetComponent<Text>().text);
        for (var i = 0; i < panels.childCount; i++)
        {
            var panel = panels.GetChild(i);
            var selected = panel.GetComponent<Image>().color.Equals(SelectedColor) ? ", selected" : "";
            lines.Add($"item {i + 1}: {panel.GetChild(0).GetComponent<Text>().text} {panel.GetChild(1).GetComponent<Text>().text}{selected}");
        }
        return string.Join(Environment.NewLine, lines);
    }
}

public static class Program
{
    static void Main()
    {
        var game = new Game();
        Console.WriteLine(game.Run());
        for (string line; (line = Console.ReadLine()) != null && line != "quit";)
        {
            if (line is "endroll happy" or "endroll bad")
            {
                var roll = Game.Endroll(line == "endroll happy");
                // roll compares equal to null once the next scene load destroys its object, which
                // ends the loop early; otherwise it stops after 3600 frames.
                for (var frame = 0; roll != null && frame < 3600; frame++)
                {
                    Engine.Frame(Game.FrameTime);
                    if (frame % 30 == 0) Console.WriteLine($"endroll: {roll.backGround.sprite.name}, y {roll.transform.position.y:F0}, music volume {roll.bgm.volume:F2}");
                }
                // The Game's objects are gone after the end roll, so the program ends here instead
                // of reading more commands.
                return;
            }
            Console.WriteLine(game.Do(line) ? game.Run() : $"unknown command: {line}; commands: {Game.Commands}");
        }
    }
}
