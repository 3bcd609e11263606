// The start: a console host that does Unity's part and no more. It builds the game's scenes with
// the objects they hold, runs frames, and reads one typed command a line from standard input.
using System;
using System.Globalization;
using Facebook.Unity.Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Runs the command loop until standard input ends or a line reads quit after trimming; a
    /// failing command is reported and the loop goes on with the next line.
    /// </summary>
    public static void Main()
    {
        Start();
        Console.WriteLine("commands: wait SECONDS, down, up, tap, enter NAME, exit NAME, hit NAME, press OBJECT METHOD, type TEXT, click LABEL, load SCENE, show, quit");
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Command(line.Trim());
            }
            catch (Exception e)
            {
                // Prints the inner exception's message when there is one, so a failure wrapped by
                // another exception shows its own cause.
                Console.WriteLine("cannot do '" + line + "': " + (e.InnerException ?? e).Message);
            }
        }
    }

    // Registers the scenes loaded by name, builds the first one and runs its first frame.
    public static void Start()
    {
        Engine.Reset();
        // Cleared first, so a repeated Start leaves one entry per scene name.
        SceneManager.scenes.Clear();
        SceneManager.scenes.Add(("Home", Home));
        SceneManager.scenes.Add(("Level1", Level1));
        SceneManager.scenes.Add(("Pay", () => new GameObject("Pay").AddComponent<Pay>()));
        // Home is built directly here rather than through LoadScene, and the frame after it runs
        // before the first command is read.
        Home();
        Engine.Frame();
    }

    /// <summary>
    /// Builds the first scene: the objects kept across scenes, the home menu with its hidden main
    /// canvas, the life store, the camera and the loading screen.
    /// </summary>
    static void Home()
    {
        Configuration config = new GameObject("Configuration").AddComponent<Configuration>();
        config.playingLevel = 1;
        config.recoveryCostPerLife = 300;
        new GameObject("CoreData").AddComponent<CoreData>();
        // On Configuration's object, so they are kept across scenes; a level's own AdsManager does not replace it.
        SoundManager sound = config.gameObject.AddComponent<SoundManager>();
        sound.audioSource = config.gameObject.AddComponent<AudioSource>();
        sound.gameButton = new AudioClip { name = "button" };
        sound.ding = new AudioClip { name = "ding" };
        sound.star = new AudioClip { name = "star" };
        config.gameObject.AddComponent<AdsManager>();
        GameObject fader = new GameObject("SceneFader", typeof(Image));
        fader.AddComponent<SceneFader>().image = fader.GetComponent<Image>();

        GameObject home = new GameObject("Home");
        HomeManager homeManager = home.AddComponent<HomeManager>();
        // Helper.Child always makes a new child object, so each UI part here exists only because
        // it is made here; the canvas starts hidden.
        homeManager.mainCanvas = Helper.Child<Transform>(home, "MainCanvas").gameObject;
        homeManager.mainCanvas.SetActive(false);
        homeManager.scrollAvatarManager = Helper.Child<ScrollAvatarManager>(homeManager.mainCanvas, "AvatarPanel");
        homeManager.scrollAvatarManager.avatarImage = Helper.Child<Image>(homeManager.scrollAvatarManager.gameObject, "Avatar");
        homeManager.scrollAvatarManager.activatedText = Helper.Child<Text>(homeManager.scrollAvatarManager.gameObject, "Activated");
        Helper.InstantiateLifeBar(home);

        GameObject store = new GameObject("LiveStore", typeof(PopupController));
        LiveStore liveStore = store.AddComponent<LiveStore>();
        liveStore.pc = store.GetComponent<PopupController>();
        liveStore.iap = Helper.Child<InAppPurchaser>(store, "InAppPurchaser");
        Thing("Main Camera", "MainCamera", 0, typeof(Camera));

        GameObject loading = new GameObject("Loading");
        LoadingScript loadingScript = loading.AddComponent<LoadingScript>();
        loadingScript.loadingTime = 2f;
        loadingScript.loadingBar = Helper.Child<Image>(loading, "LoadingBar");
        loadingScript.percent = Helper.Child<Text>(loading, "Percent");
    }

    static void Level1()
    {
        GameObject manager = new GameObject("GameManager", typeof(AudioSource));
        GameManager gameManager = manager.AddComponent<GameManager>();
        gameManager.audioSource = manager.GetComponent<AudioSource>();
        new GameObject("AdsManager").AddComponent<AdsManager>();

        GameObject explosion = new GameObject("Explosion", typeof(ParticleSystem));
        explosion.GetComponent<ParticleSystem>().main.startLifetime.constant = 1f;
        GameObject player = Thing("Player", "Player", 0, typeof(SpriteRenderer), typeof(TrailRenderer), typeof(Rigidbody2D));
        // The player is kept inactive as a template: GameManager.StartGame clones it at the start
        // or the checkpoint and activates the clone, while the template stays inactive.
        player.SetActive(false);
        PlayerController playerController = player.AddComponent<PlayerController>();
        playerController.foxyRB = player.GetComponent<Rigidbody2D>();
        playerController.explosion = explosion;
        gameManager.playerPrefab = player;

        SpawnTrap spawnTrap = new GameObject("SpawnTrap").AddComponent<SpawnTrap>();
        spawnTrap.trap = Thing("Trap", "trap", 0, typeof(Collider2D));
        spawnTrap.trap.SetActive(false);
        spawnTrap.tapEffect = Thing("TapEffect", "Untagged", 0);
        spawnTrap.tapEffect.SetActive(false);
        Thing("Main Camera", "MainCamera", 0, typeof(Camera), typeof(CameraScript));

        BackgroundMove background = new GameObject("Background").AddComponent<BackgroundMove>();
        // Each layer has two tiles 20 units wide, at x 0 and x 20, so they sit edge to edge; the
        // second layer is given twice the speed of the first.
        background.bg11 = Tile(0);
        background.bg12 = Tile(20);
        background.bg21 = Tile(0);
        background.bg22 = Tile(20);
        background.bg1Speed = 2f;
        background.bg2Speed = 4f;

        // Markers are placed by x along the ground line and tagged for Find's fallback. Both
        // tutorial markers share the tag tutorial, so naming Tutorial1 or Tutorial2 is the way to
        // pick one.
        Thing("ground", "ground", 0, typeof(Ground));
        Thing("checkpoint", "checkpoint", 22.5f, typeof(Collider2D), typeof(Animator));
        Thing("destination", "destination", 37.3f, typeof(Collider2D));
        Thing("gravity", "gravity", 27.5f, typeof(Collider2D));
        Thing("jumpdot", "jumpdot", 32.5f, typeof(Collider2D), typeof(Animator));
        Thing("Tutorial1", "tutorial", 14f, typeof(Collider2D));
        Thing("Tutorial2", "tutorial", 19f, typeof(Collider2D));
    }

    static GameObject Thing(string name, string tag, float x, params Type[] types)
    {
        GameObject thing = new GameObject(name, types) { tag = tag };
        thing.transform.position = new Vector3(x, 0);
        return thing;
    }

    // A background tile 20 units wide, with a blank sprite.
    static GameObject Tile(float x)
    {
        GameObject tile = Thing("Tile", "Untagged", x, typeof(SpriteRenderer));
        tile.GetComponent<SpriteRenderer>().sprite = new Sprite { name = "background", bounds = new Bounds { size = new Vector3(20f, 10f) } };
        return tile;
    }

    public static void Command(string line)
    {
        // words splits into at most three parts, for press. rest is everything after the first
        // space, trimmed: for "enter  checkpoint", IndexOf gives 5 and rest is checkpoint. With no
        // space, IndexOf gives -1, so rest is the whole line.
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string rest = line.Substring(Math.Min(line.Length, line.IndexOf(' ') + 1)).Trim();
        switch (words.Length > 0 ? words[0] : "")
        {
            // Parsed with the invariant culture, so 0.5 reads the same under any locale.
            // Engine.Run advances the time itself, so this returns without the extra frame below.
            case "wait": Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture)); return;
            case "down": Input.Press(new Vector3(640f, 360f)); break;
            case "up": Input.Release(); break;
            // Each half runs its own frame, so a tap is a press in one frame and a release in the
            // next; returning skips a third frame.
            case "tap": Command("down"); Command("up"); return;
            // There is no Collider2D when the object is missing or has none, and ToPlayer then
            // sends nothing.
            case "enter": ToPlayer("OnTriggerEnter2D", Find(rest)?.GetComponent<Collider2D>()); break;
            case "exit": ToPlayer("OnTriggerExit2D", Find(rest)?.GetComponent<Collider2D>()); break;
            case "hit":
                GameObject other = Find(rest);
                ToPlayer("OnCollisionEnter2D", other == null ? null : new Collision2D(other));
                break;
            // Matches only with exactly three words; press with fewer falls through to unknown
            // command.
            case "press" when words.Length == 3: Find(words[1])?.SendMessage(words[2]); break;
            // The text or label is left in GUILayout's fields before the frame below runs.
            case "type": GUILayout.typed = rest; break;
            case "click": GUILayout.clicked = rest; break;
            case "load": SceneManager.LoadScene(rest); break;
            case "show": Show(); return;
            default: Console.WriteLine("unknown command: " + line); return;
        }
        // Every other command is followed by one frame, so its input or message takes effect
        // before the next line is read.
        Engine.Frame();
    }

    static GameObject Find(string name)
    {
        // Looks up by name first and only then by tag, so a name wins over a tag with the same
        // text.
        GameObject found = GameObject.Find(name) ?? GameObject.FindWithTag(name);
        if (found == null)
            Console.WriteLine("no object " + name);
        return found;
    }

    static void ToPlayer(string message, object other)
    {
        // Reports a missing player. With a player but a null other, nothing is sent, and only
        // Find's message, if any, tells why.
        if (PlayerController.instance == null)
            Console.WriteLine("no player");
        else if (other != null)
            PlayerController.instance.gameObject.SendMessage(message, other);
    }

    /// <summary>
    /// Prints every Text's content and every Image's fill to two decimals, with its sprite name
    /// when it has one. Then come the GUI lines recorded by GUILayout, the lives and, only when a
    /// player exists, its position, score and star points.
    /// </summary>
    static void Show()
    {
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            Console.WriteLine(text.gameObject.name + ": " + text.text);
        foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>())
            Console.WriteLine($"{image.gameObject.name}: fill {image.fillAmount:0.00}{(image.sprite ? " sprite " + image.sprite.name : "")}");
        GUILayout.drawn.ForEach(Console.WriteLine);
        Console.WriteLine("lives: " + Configuration.instance.life);
        PlayerController player = PlayerController.instance;
        if (player != null)
            Console.WriteLine($"player x: {player.GetPositionX():0.00} y: {player.transform.position.y:0.00} score: {GameManager.instance.GetScore():0.00} star points: {player.GetStarPoint()}");
    }
}

// The ground line y = 0: it lands the player when it comes down, with OnCollisionEnter2D.
public class Ground : MonoBehaviour
{
    /// <summary>
    /// The player already reported as landed. It is cleared whenever the player is not below the
    /// line, so each new contact sends one OnCollisionEnter2D.
    /// </summary>
    PlayerController landed;

    void FixedUpdate()
    {
        PlayerController player = PlayerController.instance;
        if (player == null) return;
        Vector3 position = player.transform.position;
        Rigidbody2D body = player.foxyRB;
        // Below means past the line in the direction of gravity. With gravityScale 1, y -0.2 gives
        // -0.2 and snaps; with -1, y 0.3 gives -0.3 and snaps too. A gravityScale of 0 gives a
        // sign of 0, so the player never lands.
        if (position.y * Math.Sign(body.gravityScale) < 0)
        {
            position.y = 0;
            player.transform.position = position;
            // Only the vertical speed is stopped, so the forward motion goes on.
            body.velocity = new Vector2(body.velocity.x, 0);
            if (landed != player)
                player.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(gameObject));
            landed = player;
        }
        else
        {
            landed = null;
        }
    }
}
