// The start: does the engine host's part. It builds the game's scenes in code from the project's
// classes (engine scenes are not written), runs the engine stand-in's frames and takes what a player
// does as typed commands.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Play
{
    /// <summary>
    /// Seconds of game time that each Engine.Frame call advances; wait turns its seconds into a
    /// count of these, so "wait 1" runs 1 / 0.02 = 50 frames.
    /// </summary>
    public const float FrameLength = 0.02f;
    /// <summary>
    /// Engine.frameCount at the last scene build; Command compares it with the current count to
    /// tell whether the new scene has had a frame yet.
    /// </summary>
    static int builtAt;

    /// <summary>
    /// The first argument, if given, is the scene index to start with, and int.Parse throws on a
    /// non-number; after that each input line is one command, until input ends or Application.Quit
    /// sets quitting.
    /// </summary>
    public static void Main(string[] args)
    {
        // Floats that the commands print by string concatenation then use a '.' decimal point
        // whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Start(args.Length > 0 ? int.Parse(args[0]) : 0);
        string line;
        while (!Application.quitting && (line = Console.ReadLine()) != null)
            Command(line);
    }

    /// <summary>
    /// Build must be hooked into SceneManager before LoadScene, which calls it through that
    /// delegate after removing the objects of any scene before.
    /// </summary>
    public static void Start(int scene)
    {
        Application.bundleIdentifier = "com.citygame.app";
        Application.companyName = "CityGameStudio";
        SceneManager.build = Build;
        SceneManager.LoadScene(scene);
    }

    public static void Command(string line)
    {
        // Empty entries are dropped, so repeated or trailing spaces do not change the word count.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        GameObject a, b;
        // The engine draws a scene's first frame before it takes input; only a wait runs it itself.
        if (Engine.frameCount == builtAt && w.FirstOrDefault() != "wait")
            Engine.Frame(FrameLength);
        // The key joins the first word and the word count, so a command with the wrong number of
        // words goes to default: "click Door" gives "click/2", unknown. An empty line gives "/0".
        switch (w.FirstOrDefault() + "/" + w.Length)
        {
            // A blank line does nothing beyond the first-frame step above.
            case "/0":
                break;
            // The third word is a method name, tried on every component of the object; if no
            // component has it, SendMessage logs that it has no receiver.
            case "click/3":
                Find(w[1])?.SendMessage(w[2]);
                break;
            case "enter/3":
            case "exit/3":
                // Each of the two gets the other's collider; inactive objects touch nothing.
                if ((a = Find(w[1])) != null && (b = Find(w[2])) != null && a.activeInHierarchy && b.activeInHierarchy)
                {
                    // Both objects get the same message, each with the other's collider.
                    var message = w[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit";
                    // An object with no Collider hands null to the other side.
                    Engine.Send(a, message, b.GetComponent<Collider>());
                    Engine.Send(b, message, a.GetComponent<Collider>());
                }
                break;
            // A second word that is not a float makes this case not match, so the line is reported
            // as unknown. The count is rounded to the nearest whole frame: 1 s runs 50 frames,
            // while 0.005 s is a quarter frame and runs none, as does a negative time.
            case "wait/2" when float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                for (int i = (int)Math.Round(seconds / FrameLength); i > 0; i--)
                    Engine.Frame(FrameLength);
                break;
            // A missing object prints only Find's message.
            case "show/2":
                if ((a = Find(w[1])) != null)
                    Show(a);
                break;
            case "list/1":
                // Inactive objects are listed; templates made by Prefab and destroyed objects are
                // not in Engine.objects and are not.
                Engine.objects.ForEach(o => Console.WriteLine(o.name));
                break;
            case "pref/2":
                // A key never set prints 0, the GetInt default.
                Console.WriteLine(w[1] + " = " + PlayerPrefs.GetInt(w[1]));
                break;
            case "time/1":
                Console.WriteLine("Time.time = " + Time.time + ", Time.timeScale = " + Time.timeScale + ", AudioListener.volume = " + AudioListener.volume);
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    static GameObject Find(string name)
    {
        // The first match in Engine.objects order wins, so of two objects with one name only the
        // earlier can be reached by name.
        var o = Engine.objects.FirstOrDefault(x => x.name == name);
        if (o == null)
            Console.WriteLine("no object " + name);
        return o;
    }

    /// <summary>
    /// After the active flag and world position, each non-Transform component's public fields and
    /// properties declared on its own class are printed; DeclaredOnly leaves out inherited members
    /// such as enabled and gameObject.
    /// </summary>
    static void Show(GameObject o)
    {
        Console.WriteLine(o.name + ".active = " + o.activeInHierarchy);
        Console.WriteLine(o.name + ".position = " + o.transform.position);
        const BindingFlags declared = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
        foreach (var c in o.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            var type = c.GetType();
            foreach (var m in type.GetFields(declared).Cast<MemberInfo>().Concat(type.GetProperties(declared)))
            {
                object value;
                // A getter that throws prints its message as the value; reflection wraps the
                // getter's exception, so the inner one is preferred.
                try { value = m is FieldInfo f ? f.GetValue(c) : ((PropertyInfo)m).GetValue(c); }
                catch (Exception e) { value = e.InnerException?.Message ?? e.Message; }
                // A dictionary such as Animator.bools prints one line per entry, named by its key
                // rather than by the member.
                if (value is IDictionary map)
                    foreach (DictionaryEntry e in map)
                        Console.WriteLine(type.Name + "." + e.Key + " = " + e.Value);
                else
                    Console.WriteLine(type.Name + "." + m.Name + " = " + (value is IEnumerable items && !(value is string) ? string.Join(", ", items.Cast<object>()) : value ?? "null"));
            }
        }
    }

    // The scenes, in their plainest form.
    static void Build(int scene)
    {
        // Set on every build, including the one LoadSceneAsync makes at a frame's end, so the next
        // command first runs the new scene's first frame.
        builtAt = Engine.frameCount;
        // Index 0 builds the menu and 2 the loading screen; 1 and every other index build the
        // city.
        if (scene == 0)
        {
            var menu = new GameObject("Menu");
            menu.AddComponent<AudioSource>();
            var m = menu.AddComponent<MainMenuScript>();
            // Make returns the component, so .gameObject is taken where the script holds an
            // object.
            m.loadbutton = Make<Button>("LoadButton").gameObject;
            m.MenuPanel = new GameObject("MenuPanel");
            // The settings and loading panels start inactive.
            m.SettingsPanel = Hidden("SettingsPanel");
            m.BGPanel = Hidden("LoadingPanel");
            m.loadingbar = Make<Image>("LoadingBar").gameObject;
            m.loadingIndicator = Make<Text>("LoadingText").gameObject;
            m.fillIncrement = 0.01f;
            new GameObject("Ads").AddComponent<AdsCaller>();
        }
        else if (scene == 2)
        {
            var l = new GameObject("Loading").AddComponent<loading>();
            l.loadingBG = new GameObject("LoadingBG");
            l.loadingbar = Make<Image>("LoadingBar").gameObject;
            l.loadingtext = Make<Text>("LoadingLabel").gameObject;
            l.loadingIndicator = Make<Text>("LoadingText").gameObject;
        }
        else
            City();
    }

    static void City()
    {
        // Templates come first, kept out of the scene; the bullet's Rigidbody lets the frame loop
        // move each copy by its velocity.
        var bullet = Prefab("Bullet", "bullet", 0.1f);
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<movebullet>();
        var blood = Prefab("Blood");
        // The guns' X axis is their holder's forward.
        var turn = Quaternion.FromToRotation(Vector3.right, Vector3.forward);

        Obj("MainCamera", "MainCamera").AddComponent<AudioSource>();
        var game = new GameObject("MainGameManager").AddComponent<MainGameManager>();
        game.PauseMenu = Hidden("PauseMenu");
        game.PauseButton = new GameObject("PauseButton");
        game.gameover = Hidden("GameOver");
        var manager = Obj("PlayerManager", "PlayerManager");
        // Health starts full at 100; playermanager ends the game once the slider is at or below 0.
        var health = Make<Slider>("HealthSlider");
        health.value = 100;
        manager.AddComponent<playermanager>().healthSlider = health;

        // The player and the characters get solid spheres (trigger false), which Physics.Raycast
        // can hit, since it passes over triggers.
        var player = Obj("Player", "Player", At(0, 0), 0.5f, false);
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        var g = player.AddComponent<GameManager>();
        g.Player = player;
        g.PlayerMang = manager;
        g.Cashtext = Make<Text>("CashText");
        g.Cashtext.gameObject.AddComponent<Animator>();
        g.TakeFood = Hidden("TakeFood");
        g.drinkit = Hidden("DrinkIt");
        var gun = player.AddComponent<shoot>();
        gun.bullet = bullet;
        // Radius 0 gives the spawner no collider; the rotation, set after parenting, is stored
        // relative to the player, so the gun turns with it.
        gun.BulletSpawner = Child(player, "Gun", "Untagged", 0);
        gun.BulletSpawner.transform.rotation = turn;
        player.AddComponent<ArmouryInterface>().weapon = "Pistol";
        // Tagged trigger spheres of radius 5 and 15 that move with the player as its children.
        Child(player, "PlayerVision", "PlayerVision", 5);
        Child(player, "CharPresent", "CharPresent", 15);
        Child(player, "Fist", "strikeWeapon", 0.3f);

        new GameObject("Tasks").AddComponent<TasksManager>();
        var objectives = Obj("Objectives", "Untagged", At(-30, 0), 2).AddComponent<ObjectivesManager>();
        objectives.textarea = Make<Text>("ObjectiveText");
        objectives.DialoguePanel = new GameObject("DialoguePanel");
        // Sixteen lines, "Task 0" to "Task 15".
        objectives.dialogues = Enumerable.Range(0, 16).Select(i => "Task " + i + ": reach the next point").ToArray();

        var civilian = Obj("Civilian", "AICharacter", At(20, 0), 0.5f, false);
        var ai = civilian.AddComponent<BulletHittingAI>();
        ai.blood = blood;
        ai.cash = Prefab("Cash", "Cash", 0.5f);
        // Waypoints WP1, WP2 and WP3 at z = 10, 20 and 30 on the line x = 20; z / 10 is integer
        // division.
        civilian.AddComponent<seekAIChar>().waypoints = new[] { 10, 20, 30 }.Select(z => Obj("WP" + z / 10, "Untagged", At(20, z)).transform).ToArray();
        civilian.AddComponent<Animator>();
        Child(civilian, "Hand", "handcol", 0.2f);

        var police = Obj("Police", "Police", At(0, 10), 0.5f, false);
        var armed = police.AddComponent<ArmedTarget>();
        armed.blood = blood;
        armed.bullet = bullet;
        armed.bulletHole = Prefab("BulletHole");
        armed.muzzleflash = Prefab("MuzzleFlash");
        armed.BulletSpawner = Child(police, "PoliceGun", "Untagged", 0);
        // The police spawner gets the same turn as the player's gun.
        armed.BulletSpawner.transform.rotation = turn;
        police.AddComponent<Animator>();

        // Trigger spheres that the enter and exit commands can reach.
        Obj("TaskPoint", "Untagged", At(-10, -10), 1).AddComponent<touchTask>();
        // The heart's icon starts hidden until the minimap registers it.
        var icon = Make<Image>("HeartIcon");
        icon.gameObject.SetActive(false);
        Obj("Heart", "HeartBeat", At(10, -10), 1).AddComponent<makeMapObject>().image = icon;
        Obj("Food", "Food", At(-10, 10), 1);
        Obj("Water", "Water", At(-12, 10), 1);
        Obj("Pickup", "Untagged", At(10, 20), 1).AddComponent<pickup>();
        // The car starts at (-40, 0, -40) moving 8 units a second along -X, so its controller's
        // speed reads 8 × 3.6 = 28.8 km/h.
        Car(Obj("Car", "AICar", At(-40, -40), 1, false)).velocity = new Vector3(-8, 0, 0);
        var traffic = new GameObject("Traffic").AddComponent<trafficgenerator>();
        // Two car templates kept out of the scene, for trafficgenerator to copy.
        traffic.traffics = new[] { Car(Prefab("CarA", "AICar", 1, false)).gameObject, Car(Prefab("CarB", "AICar", 1, false)).gameObject };
        // Sixteen viewpoints on z = 100, from x = 100 to 100 + 10 × 15 = 250.
        traffic.viewpoint = Enumerable.Range(0, 16).Select(i => Obj("Viewpoint" + i, "Untagged", At(100 + 10 * i, 100)).transform).ToArray();
        new GameObject("Ads").AddComponent<AdsCaller>();
    }

    static Vector3 At(float x, float z) => new Vector3(x, 0, z);

    /// <summary>
    /// A sphere collider is added only when radius &gt; 0, and it is a trigger unless told
    /// otherwise; the defaults give an untagged object at the origin.
    /// </summary>
    static GameObject Obj(string name, string tag = "Untagged", Vector3 at = default, float radius = 0, bool trigger = true)
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.position = at;
        if (radius > 0)
        {
            var c = o.AddComponent<Collider>();
            c.radius = radius;
            c.isTrigger = trigger;
        }
        return o;
    }

    static GameObject Child(GameObject parent, string name, string tag, float radius)
    {
        // Made at the parent's position, and SetParent keeps world position, so the child's offset
        // from its parent is zero.
        var o = Obj(name, tag, parent.transform.position, radius);
        o.transform.SetParent(parent.transform);
        return o;
    }

    static GameObject Hidden(string name)
    {
        var o = new GameObject(name);
        o.SetActive(false);
        return o;
    }

    static T Make<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    // A template kept out of the scene.
    static GameObject Prefab(string name, string tag = "Untagged", float radius = 0, bool trigger = true)
    {
        // The GameObject constructor adds every object to Engine.objects, so the template is taken
        // out at once: it gets no frames and Find, list and raycasts never see it, while
        // Instantiate can still copy it into the scene.
        var o = Obj(name, tag, default, radius, trigger);
        Engine.objects.Remove(o);
        return o;
    }

    static Rigidbody Car(GameObject car)
    {
        car.AddComponent<RCC_CarControllerV3>();
        // The Rigidbody is returned so the caller can set the car's velocity, which the
        // controller's speed reads.
        return car.AddComponent<Rigidbody>();
    }
}
