/*
 * Runs the game from a console. Main chooses a save folder, and Start resets the engine and loads
 * scene 0 through SceneBuilder.Build. Each input line then becomes a command. Object commands find
 * their target by name with Engine.Find and invoke the same callbacks a touch would. They then
 * call Engine.Step once, so the game reacts before the next line is read. Tap and Hold act only on
 * objects that Reachable judges visible, and Show prints the GameManager, audio, player, camera
 * and visible UI state.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// The start: Unity's own part, the host's. It builds scene 0, runs the frames and takes typed
    /// commands, one a line: tap NAME, press NAME, release NAME, wait SECONDS, send NAME MESSAGE [ARG],
    /// slide NAME VALUE, net off|on, show, quit.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The default is a ".game-save" folder in the user's home. "--save PATH" overrides it,
            // and the last such pair wins. The i + 1 bound ignores a trailing "--save" that has no
            // value.
            string save = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-save");
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--save")
                    save = args[i + 1];

            // The single Step lets scene 0's start-up run before its index and name are printed.
            Start(save, args.Contains("--debug"));
            Engine.Step();
            Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex + " (" + SceneManager.GetActiveScene().name + ")");

            string line;
            // QuitRequested is checked before each read, so a command that quits the game ends the
            // loop without waiting for input. A null line, which means end of input, ends it too.
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                // Empty entries are removed, so repeated spaces make no empty words and a blank
                // line is skipped. This also means no object name or argument can contain a space.
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                // A missing word, an unparsable number or a failing callback is printed as an
                // error, and the loop goes on.
                try
                {
                    if (!Command(words))
                        break;
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
            // "bye" covers both the quit command and the end of input.
            Console.WriteLine(Engine.QuitRequested ? "the game quit" : "bye");
            return 0;
        }

        /// <summary>Sets up a fresh engine with the given save folder and loads build index 0; with
        /// developerTools the scenes hold the developer tools, as in a development build.</summary>
        public static void Start(string saveFolder, bool developerTools = false)
        {
            // Build reads DeveloperTools, and scene 0 saves under persistentDataPath, so both are
            // set before LoadScene(0). CreateDirectory does nothing if the folder already exists.
            Engine.Reset();
            SceneBuilder.DeveloperTools = developerTools;
            Directory.CreateDirectory(saveFolder);
            Application.persistentDataPath = saveFolder;
            Engine.SceneBuilder = SceneBuilder.Build;
            Engine.LoadScene(0);
        }

        static bool Command(string[] words)
        {
            // Returns false only for "quit"; every other command, known or not, keeps the loop
            // running.
            switch (words[0])
            {
                case "tap":
                    // The frame is stepped even when nothing was tapped.
                    Console.WriteLine(Tap(words[1]) ? "tapped " + words[1] : "nothing to tap: " + words[1]);
                    Engine.Step();
                    return true;
                case "press":
                case "release":
                    bool held = words[0] == "press";
                    Console.WriteLine(Hold(words[1], held) ? (held ? "pressed " : "released ") + words[1] : "nothing to " + words[0] + ": " + words[1]);
                    Engine.Step();
                    return true;
                case "net":
                    // Any word other than "off" turns the network on. No frame is stepped, so the
                    // game sees the change on the next stepping command.
                    Application.internetReachability = words[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                    Console.WriteLine("network " + Application.internetReachability);
                    return true;
                case "wait":
                    // Invariant culture makes "0.5" parse the same in every locale.
                    Engine.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                    Console.WriteLine("waited " + words[1] + " s, scene " + SceneManager.GetActiveScene().buildIndex);
                    return true;
                case "send":
                    GameObject target = Engine.Find(words[1]);
                    // Words after the message name are passed as string arguments. A missing
                    // target counts as zero receivers.
                    int taken = target == null ? 0 : Engine.SendMessage(target, words[2], words.Skip(3).ToArray<object>());
                    Console.WriteLine(taken > 0 ? "sent " + words[2] + " to " + words[1] : "no receiver for " + words[2] + " on " + words[1]);
                    Engine.Step();
                    return true;
                case "slide":
                    GameObject knob = Engine.Find(words[1]);
                    // Only a slider on an active object qualifies. The message prints the value
                    // the slider holds after the assignment.
                    Slider slider = knob != null && knob.activeInHierarchy ? knob.GetComponent<Slider>() : null;
                    if (slider != null)
                        slider.value = float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture);
                    Console.WriteLine(slider != null ? "slid " + words[1] + " to " + slider.value : "no slider: " + words[1]);
                    Engine.Step();
                    return true;
                case "show":
                    Show();
                    return true;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("commands: tap NAME | press NAME | release NAME | wait SECONDS | send NAME MESSAGE [ARG] | slide NAME VALUE | net off|on | show | quit");
                    return true;
            }
        }

        /// <summary>
        /// A touch on an object: it runs the Button's onClick, or else the EventTrigger's pointer
        /// down, up and click calls, and it presses the mouse for the next frame.
        /// </summary>
        public static bool Tap(string name)
        {
            // The mouse press is placed at the screen centre, not at the object; it only marks the
            // mouse as held for the next frame.
            GameObject go = Engine.Find(name);
            if (!Reachable(go))
                return false;
            Input.Press(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
            Button button = go.GetComponent<Button>();
            // An enabled Button takes precedence, and the object's EventTrigger is then not fired
            // at all.
            if (button != null && button.enabled)
            {
                button.onClick.Invoke();
                return true;
            }
            // Returns false when the object has neither an enabled Button nor an enabled
            // EventTrigger.
            return Trigger(go, EventTriggerType.PointerDown, EventTriggerType.PointerUp, EventTriggerType.PointerClick);
        }

        /// <summary>A finger held on an object (its EventTrigger's pointer down, and the mouse
        /// pressed), or lifted from it (pointer up and click).</summary>
        public static bool Hold(string name, bool down)
        {
            GameObject go = Engine.Find(name);
            if (!Reachable(go))
                return false;
            // Only a press touches the mouse state; a release fires just the trigger entries.
            if (down)
                Input.Press(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
            return down ? Trigger(go, EventTriggerType.PointerDown) : Trigger(go, EventTriggerType.PointerUp, EventTriggerType.PointerClick);
        }

        static bool Trigger(GameObject go, params EventTriggerType[] types)
        {
            // Returns true for any enabled trigger, even when no entry matches the given types.
            EventTrigger trigger = go.GetComponent<EventTrigger>();
            if (trigger == null || !trigger.enabled)
                return false;
            foreach (EventTriggerType type in types)
                foreach (EventTrigger.Entry entry in trigger.triggers.Where(e => e.eventID == type).ToList())
                    entry.callback.Invoke();
            return true;
        }

        /// <summary>
        /// Like a real touch, a tap reaches only what the screen shows: an active object whose
        /// Graphic, if it has one, takes raycasts, whose colliders, if it has any, are not all
        /// disabled, that is under no closed panel and under no Animator fading it out.
        /// </summary>
        static bool Reachable(GameObject go)
        {
            if (go == null || !go.activeInHierarchy || !Shown(go.transform))
                return false;
            Graphic graphic = go.GetComponent<Graphic>();
            if (graphic != null && (!graphic.raycastTarget || !graphic.enabled))
                return false;
            Collider2D[] colliders = go.GetComponents<Collider2D>();
            // An object with no colliders passes; one whose colliders are all disabled does not.
            if (colliders.Length > 0 && !colliders.Any(c => c.enabled))
                return false;
            // The walk starts at the object itself, so its own Animator's fadeOut blocks it too.
            for (Transform t = go.transform; t != null; t = t.parent)
                if (t.GetComponent<Animator>() != null && t.GetComponent<Animator>().GetBool("fadeOut"))
                    return false;
            return true;
        }

        public static void Show()
        {
            Scene scene = SceneManager.GetActiveScene();
            Console.WriteLine("scene: " + scene.buildIndex + " (" + scene.name + "), time scale " + Time.timeScale);
            GameManager gm = GameManager.instance;
            if (gm != null)
            {
                Console.WriteLine("systemInfo: " + string.Join(", ", gm.systemInfo.Select(p => p.Key + "=" + p.Value)));
                Console.WriteLine("volume: " + string.Join(", ", gm.volume.Select(p => p.Key + "=" + p.Value)));
                Console.WriteLine("unlocked: " + string.Join(", ", gm.scenesUnlocked));
                Console.WriteLine("inventory: " + string.Join(", ", gm.inventory.Select(p => "item " + p.Key + " in slot " + p.Value)));
                Console.WriteLine("checkpoints: " + string.Join(", ", gm.checkPoints));
                Console.WriteLine("hintID: " + gm.hintID + (gm.dialogueActive ? ", dialogue active" : ""));
            }
            AudioPlayer audio = AudioPlayer.instance;
            if (audio != null)
                Console.WriteLine("sound: effects " + audio.sfxSource1.volume + ", effect loops " + audio.sfxLoopSource1.volume
                    + ", music " + audio.soundtrackSource.volume + " and " + audio.soundtrackSource2.volume);
            GameObject player = GameObject.FindWithTag("Player");
            if (player != null)
                Console.WriteLine("player: x " + player.transform.position.x.ToString("F2") + (player.GetComponent<Animator>().GetBool("walk") ? ", walking" : ""));
            if (Camera.main != null)
                Console.WriteLine("camera: " + Camera.main.transform.position + ", size " + Camera.main.orthographicSize.ToString("F2"));
            if (AudioPlayer.instance != null && AudioPlayer.instance.soundtrackSource.clip != null)
                Console.WriteLine("music: " + AudioPlayer.instance.soundtrackSource.clip.name + (AudioPlayer.instance.soundtrackSource.isPlaying ? ", playing" : ", stopped"));
            // Only active objects are listed. Panel lines need a tag starting with "Panel" and an
            // Animator, which is the same test that Shown uses.
            foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
            {
                if (go.tag.StartsWith("Panel") && go.GetComponent<Animator>() != null)
                    Console.WriteLine("panel " + go.name + (Open(go) ? ": open" : ": closed"));
                Slider slider = go.GetComponent<Slider>();
                if (slider != null && Shown(go.transform))
                    Console.WriteLine("slider " + go.name + ": " + slider.value);
                Text text = go.GetComponent<Text>();
                // A text is printed only if it is enabled, non-empty, not faded to alpha 0 and
                // under no closed panel. Its line breaks print as " / ", and its colour is added
                // when it is not white.
                if (text != null && text.enabled && !string.IsNullOrEmpty(text.text) && text.canvasRenderer.GetAlpha() > 0 && Shown(go.transform))
                    Console.WriteLine("text " + go.name + ": " + text.text.Replace("\n", " / ") + (text.color.Equals(Color.white) ? "" : ", colour " + text.color));
            }
            // Lists each object that has an enabled Button or EventTrigger and that Reachable
            // accepts.
            Console.WriteLine("tappable: " + string.Join(", ", Engine.Objects.Where(o => (o.GetComponent<Button>()?.enabled == true || o.GetComponent<EventTrigger>()?.enabled == true) && Reachable(o)).Select(o => o.name)));
        }

        /// <summary>A panel shows while its animator holds one of its open flags.</summary>
        static bool Open(GameObject panel)
        {
            Animator anim = panel.GetComponent<Animator>();
            // A panel with none of the three flags set counts as closed.
            return anim.GetBool("fadeIn") || anim.GetBool("justShowHint") || anim.GetBool("noInternet");
        }

        static bool Shown(Transform t)
        {
            // One closed panel anywhere from the object up to the root hides everything under it.
            for (; t != null; t = t.parent)
                if (t.tag.StartsWith("Panel") && t.GetComponent<Animator>() != null && !Open(t.gameObject))
                    return false;
            return true;
        }
    }
}
