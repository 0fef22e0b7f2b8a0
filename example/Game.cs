// The example start, the host's part: builds the scenes as Unity's scene files would, reads typed
// commands and prints what the screen shows after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ScriptableObjectDropdown;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Begin fills the asset fields below before any scene is built, and Build reads them again on
/// every scene load. They stay set across scenes, so values changed during play carry over into the
/// next scene.
/// </summary>
public static class Game
{
    /// <summary>
    /// Printed at start, for an unknown command, and when Main catches a bad or missing number.
    /// </summary>
    const string Commands = "commands: point X Y | click X Y | hover NAME | press NAME | wait SECONDS";

    // Assets: they outlive the scenes.
    public static PlayerData playerData;
    /// <summary>
    /// Restart hands this to playerData.setPlayerData; Begin gives it the same spawn point as
    /// playerData.
    /// </summary>
    public static PlayerData startData;
    /// <summary>
    /// Printed on every screen; the coin pickup sets it to 1 and the guard's check sets it to 0.
    /// </summary>
    public static IntValue coins;
    /// <summary>
    /// Restart passes it to coins.SetValue.
    /// </summary>
    public static IntValue noCoins;
    static DialogueCharacterScriptableObject guard;
    static DialogueCharacterScriptableObject hero;
    /// <summary>
    /// The narrator has an empty display name and no mugshot sprite.
    /// </summary>
    static DialogueCharacterScriptableObject narrator;

    static void Main()
    {
        Begin();
        Print();
        Console.WriteLine(Commands);
        string command;
        // ReadLine gives null at the end of input, which ends the loop just as the Quit button
        // does by clearing Application.isPlaying.
        while (Application.isPlaying && (command = Console.ReadLine()) != null)
        {
            // A command with too few words throws IndexOutOfRangeException at words[1] or
            // words[2]. A word that is not a number throws FormatException in Number. Either one
            // only reprints the usage line.
            try
            {
                Do(command);
                // Once a command has quit the game, nothing more is printed.
                if (Application.isPlaying) Print();
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine(Commands);
            }
        }
    }

    /// <summary>
    /// Makes the assets, loads the first scene and runs its first frame, as pressing play does.
    /// </summary>
    public static void Begin()
    {
        playerData = Asset<PlayerData>("PlayerData");
        // Vector3 is a struct, so startData gets its own copy of (-4, 0, 0) on the next line.
        playerData.spawnPosition = new Vector3(-4, 0, 0);
        startData = Asset<PlayerData>("StartData");
        startData.spawnPosition = playerData.spawnPosition;
        coins = Asset<IntValue>("Coins");
        noCoins = Asset<IntValue>("NoCoins");
        guard = Character("Guard", "guard_face");
        hero = Character("Hero", "hero_face");
        narrator = Character("", null);
        Input.mousePosition = new Vector3(0, 0, 0);
        // Must be set before LoadNow, which calls it to build the scene.
        Engine.sceneBuilder = Build;
        Engine.LoadNow("Street");
        // This first frame sends Start to the behaviours the scene just made.
        Engine.Frame();
    }

    public static void Do(string command)
    {
        // RemoveEmptyEntries lets extra spaces through. An empty line gives no words, so
        // FirstOrDefault is null and the default case applies.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        switch (words.FirstOrDefault())
        {
            case "point":
            case "click":
                // Taking the pointer off the UI first means EventSystem.Press finds no button. A
                // click then reaches only the world colliders that Engine.Mouse finds at the mouse
                // position.
                EventSystem.current.MovePointer(null);
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                // "point" sets this false. Frame clears it after its run, so a click lasts exactly
                // one frame.
                Input.leftButtonDown = words[0] == "click";
                break;
            case "hover":
            case "press":
                // Find gives the first active object with that name. If it takes no pointer, the
                // pointer leaves the UI and a note is printed.
                if (!EventSystem.current.MovePointer(GameObject.Find(words[1]))) Console.WriteLine("no UI element " + words[1] + " to point at");
                if (words[0] == "press")
                {
                    // The pointer rests on the element for a frame before the press, as a hand moves.
                    Engine.Frame();
                    // The press itself happens in the frame run at the end of Do. A "press"
                    // therefore spends two frames.
                    Input.leftButtonDown = true;
                }
                break;
            case "wait":
                // Seconds are turned into frames at the fixed step. With deltaTime 0.02, "wait 2"
                // gives 100 frames, "wait 0.005" gives 0.25, which rounds to 0 frames, and a
                // negative time also runs none.
                frames = (int)Math.Round(Number(words[1]) / Time.deltaTime);
                break;
            default:
                Console.WriteLine(Commands);
                // Returning here means no frame passes for an unknown command, but Main still
                // prints the screen.
                return;
        }
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    static float Number(string word)
    {
        // The invariant culture reads "1.5" on any machine's locale; "1,5" throws FormatException.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static void Print()
    {
        Console.WriteLine("== " + SceneManager.GetActiveScene().name + ", " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + " s");
        foreach (SpriteRenderer sprite in Object.FindObjectsOfType<SpriteRenderer>())
        {
            Console.WriteLine($"  {sprite.sprite.name} at {sprite.transform.position} {sprite.color} order {sprite.sortingOrder}");
        }
        foreach (Animator animator in Object.FindObjectsOfType<Animator>())
        {
            Console.WriteLine($"  {animator.name}: facing {animator.GetFloat("facing")}, moving {animator.GetBool("moving")}");
        }
        // Only boxes whose CanvasGroup alpha is exactly 1 are listed. Every box made by Box has a
        // CanvasGroup, so the lookup finds one.
        foreach (GameObject box in GameObject.FindGameObjectsWithTag("DialogueBox").Where(b => b.GetComponent<CanvasGroup>().alpha == 1))
        {
            Transform nameBar = box.transform.Find("NameBar");
            // Checks the NameBar's own active flag, not its parents'.
            string speaker = nameBar.gameObject.activeSelf ? "[" + Text(nameBar, "Name") + "] " : "";
            // Only the left and right boxes get an AudioSource, so the choice box gives null here,
            // and == true counts that as silent.
            string voice = box.GetComponent<AudioSource>()?.isPlaying == true ? " (voice)" : "";
            // The narrator's null mugshot prints as an empty name.
            Console.WriteLine($"  {box.name}: {speaker}\"{Text(box.transform, "Body")}\"{voice} mugshot {box.transform.Find("Mugshot").GetComponent<Image>().sprite?.name}");
            foreach (Transform choice in box.transform)
            {
                // Lists child buttons only, such as Choice1 to Choice3 of the choice box. The left
                // and right boxes carry their Button on the box itself, so they list none.
                if (choice.GetComponent<Button>() != null && choice.gameObject.activeSelf) Console.WriteLine($"    {choice.name}: {Text(choice, "Label")}");
            }
        }
        Console.WriteLine($"  {coins.name} = {coins.value}");
        foreach (ButtonColor button in Object.FindObjectsOfType<ButtonColor>())
        {
            Console.WriteLine($"  {button.name} button {button.GetComponent<Button>().image.color}");
        }
    }

    public static string Text(Transform parent, string child)
    {
        // Throws NullReferenceException when the child or its text component is missing.
        return parent.Find(child).GetComponent<TextMeshProUGUI>().text;
    }

    /// <summary>
    /// Engine.LoadNow calls this after clearing the old scene's objects. Every scene gets the
    /// player, the canvas and a Marker. Any scene name except House also gets the guard, the
    /// conversation, the sign, the coin and the door.
    /// </summary>
    static void Build(string scene)
    {
        // A solid circle of radius 0.5 at the origin, since isTrigger is false.
        GameObject player = Thing("Player", 0, 0, 0.5f, false, "player");
        player.tag = "Player";
        player.AddComponent<Animator>();
        player.AddComponent<NavMeshAgent>();
        player.AddComponent<Rigidbody2D>();
        // Private inspector fields are filled by name through Set, the way a scene file fills
        // them.
        Set(player.AddComponent<CharacterMovement>(), "playerData", playerData, "moveCollider", player.GetComponent<Collider2D>());
        Canvas();
        new GameObject("Marker").AddComponent<PlaceHolder>();
        if (scene == "House")
        {
            DialogueLine welcome = new GameObject("Welcome").AddComponent<DialogueLine>();
            // Line returns the same DialogueLine, so Set can add triggerNow in the same statement.
            Set(Line(welcome, narrator, false, null, "It is warm inside."), "triggerNow", true);
            return;
        }

        GameObject npc = Thing("Guard", 2, 0, 0.5f, false, "guard");
        npc.AddComponent<Animator>();
        npc.AddComponent<NavMeshAgent>();
        // The target is the door's position, (6, 0, 0).
        NPCmovement guardWalk = Set(npc.AddComponent<NPCmovement>(), "target", new Vector3(6, 0, 0), "initialTargetIsPlayer", true);

        // All the conversation elements sit on one object, so each GetComponent on it finds only
        // the first DialogueLine. The later lines are reached only through the references set
        // here.
        GameObject talk = new GameObject("Conversation");
        DialogueLine hello = talk.AddComponent<DialogueLine>();
        DialougeChoice ask = talk.AddComponent<DialougeChoice>();
        DialougeIfBlock check = talk.AddComponent<DialougeIfBlock>();
        DialougeAction open = talk.AddComponent<DialougeAction>();
        DialougeWaitBlock wait = talk.AddComponent<DialougeWaitBlock>();
        // The guard speaks three lines from the left box, and the last one leads to the choice.
        Line(hello, guard, true, ask, "Hello.", "Who are you?", "Hello.");
        ask.characterReference = new ScriptableObjectReference { value = hero };
        ask.choice1 = new DialougeChoice.DialogueChoice { text = "Show the coin", next = check };
        ask.choice2 = new DialougeChoice.DialogueChoice { text = "Wait", next = wait };
        ask.choice3.text = "";
        check.value = coins;
        // Set parses "GreaterThanOrEqual" into the field's enum type. The false branch is a new
        // line built in place.
        Set(check, "compareType", "GreaterThanOrEqual", "valueToCompare", 1, "nextIfTrue", open,
            "nextIfFalse", Line(talk.AddComponent<DialogueLine>(), guard, true, null, "No coin, no entry."));
        check.ifAction.AddListener(() => coins.SetValue(0));
        // Sends the guard to (6, 0, 0), the same point as the Door.
        open.onActivateAction.AddListener(() => guardWalk.SetTarget(new Vector3(6, 0, 0)));
        Set(open, "nextDialogueElement", Line(talk.AddComponent<DialogueLine>(), hero, false, null, "Thanks!"));
        wait.waitTime = 2;
        Set(wait, "nextDialogueElement", Line(talk.AddComponent<DialogueLine>(), narrator, false, null, "The guard yawns."));

        ClickableObject sign = Thing("Sign", -1, 1, 0.5f, false, "sign").AddComponent<ClickableObject>();
        sign.minDistance = 2.5f;
        // Clicking the sign starts the conversation at its first line.
        sign.onClickEvent.AddListener(hello.Activate);

        // A trigger circle of radius 0.3, set apart from the player's start at (0, 0).
        EventOnPlayerTrigger coin = Thing("Coin", -2, -2, 0.3f, true, "coin").AddComponent<EventOnPlayerTrigger>();
        coin.destroy = true;
        coin.onPlayerTrigger.AddListener(() => coins.SetValue(1));

        // A trigger circle at (6, 0, 0) that leads to House, with the spawn point (0, -3, 0)
        // handed over through playerData.
        SceneConnection door = Thing("Door", 6, 0, 0.5f, true, "door").AddComponent<SceneConnection>();
        door.spawnPosition = new Vector3(0, -3, 0);
        door.playerData = playerData;
        door.nextScene = "House";
    }

    /// <summary>
    /// A sprite in the world with a circle collider and depth sorting.
    /// </summary>
    static GameObject Thing(string name, float x, float y, float radius, bool isTrigger, string art)
    {
        GameObject thing = new GameObject(name);
        thing.transform.position = new Vector3(x, y, 0);
        thing.AddComponent<SpriteRenderer>().sprite = new Sprite { name = art };
        CircleCollider2D collider = thing.AddComponent<CircleCollider2D>();
        collider.radius = radius;
        collider.isTrigger = isTrigger;
        // Each Thing gets a DepthSorter next to its sprite renderer.
        thing.AddComponent<DepthSorter>();
        return thing;
    }

    static void Canvas()
    {
        // Every button and box is a child of this object, so Print and GameObject.Find reach them
        // by name.
        GameObject canvas = new GameObject("Canvas");
        Button quit = UIButton("Quit", canvas);
        quit.gameObject.AddComponent<ButtonColor>();
        quit.onClick.AddListener(quit.gameObject.AddComponent<QuitApplication>().Quit);
        Button restart = UIButton("Restart", canvas);
        restart.gameObject.AddComponent<ButtonColor>();
        LoadScene loader = restart.gameObject.AddComponent<LoadScene>();
        // UnityEvent calls its listeners in the order they were added, so the player data and the
        // coins are reset before the scene load is asked for.
        restart.onClick.AddListener(() => playerData.setPlayerData(startData));
        restart.onClick.AddListener(() => coins.SetValue(noCoins));
        restart.onClick.AddListener(() => loader.LoadSceneByName("Street"));

        foreach (string side in new[] { "DialogueBoxL", "DialogueBoxR" })
        {
            DialogueBox box = Box<DialogueBox>(side, canvas);
            box.voice = box.gameObject.AddComponent<AudioSource>();
            // Both side boxes get a voice source and a Button on the box itself.
            box.button = box.gameObject.AddComponent<Button>();
        }
        // The choice box has no voice source; its three answers are child buttons.
        DialogueChoiceBox choices = Box<DialogueChoiceBox>("DialogueBoxChoice", canvas);
        choices.choice1 = UIButton("Choice1", choices.gameObject);
        choices.choice2 = UIButton("Choice2", choices.gameObject);
        choices.choice3 = UIButton("Choice3", choices.gameObject);
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static Button UIButton(string name, GameObject parent)
    {
        GameObject button = Child(name, parent);
        // The Image is added before the Button, so Button.image finds it on the same object.
        button.AddComponent<Image>();
        // Each button's Label child shows the button's own name until the text is changed.
        Child("Label", button).AddComponent<TextMeshProUGUI>().text = name;
        return button.AddComponent<Button>();
    }

    static T Box<T>(string name, GameObject canvas) where T : MonoBehaviour, new()
    {
        GameObject box = Child(name, canvas);
        // The tag is how Print finds the boxes.
        box.tag = "DialogueBox";
        GameObject nameBar = Child("NameBar", box);
        // Child names Body, Name and Mugshot are the ones Print looks up with Text and Find. If T
        // has no field of a given name, Set throws.
        return Set(box.AddComponent<T>(), "bodyText", Child("Body", box).AddComponent<TextMeshProUGUI>(),
            "nameText", Child("Name", nameBar).AddComponent<TextMeshProUGUI>(), "mugshot", Child("Mugshot", box).AddComponent<Image>(),
            "nameBar", nameBar, "canvasGroup", box.AddComponent<CanvasGroup>());
    }

    static DialogueLine Line(DialogueLine line, DialogueCharacterScriptableObject speaker, bool isLeft, DialougeElement next, params string[] lines)
    {
        line.lines = lines;
        line.characterReference = new ScriptableObjectReference { value = speaker };
        // Returns the line itself, so a Line call can be passed as the next element of another
        // one.
        return Set(line, "isLeft", isLeft, "nextDialogueElement", next);
    }

    static T Asset<T>(string name) where T : ScriptableObject, new()
    {
        // CreateInstance sends OnEnable before the name is set on the next line.
        T asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        return asset;
    }

    static DialogueCharacterScriptableObject Character(string displayName, string mugshot)
    {
        // The asset name is the display name, so the narrator's asset is named with an empty
        // string.
        DialogueCharacterScriptableObject character = Asset<DialogueCharacterScriptableObject>(displayName);
        character.displayName = displayName;
        character.mugshot = mugshot == null ? null : new Sprite { name = mugshot };
        return character;
    }

    /// <summary>
    /// Sets inspector fields by name, as a scene file does; an enum takes the name of its value.
    /// </summary>
    public static T Set<T>(T target, params object[] namesAndValues)
    {
        // The array holds name and value pairs, such as Set(check, "compareType",
        // "GreaterThanOrEqual", "valueToCompare", 1). An odd count throws IndexOutOfRangeException
        // at i + 1, and an unknown field name leaves field null, so SetValue throws
        // NullReferenceException.
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            FieldInfo field = target.GetType().GetField((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object value = namesAndValues[i + 1];
            field.SetValue(target, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, (string)value) : value);
        }
        return target;
    }
}
