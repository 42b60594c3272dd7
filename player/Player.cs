// The player stands in for the Unity engine's scene loading and input (Unity is not rebuilt): it
// builds the game's scenes and prefabs in code from the scripts in src/, as the scene files would
// hold them, runs the frames, and turns typed lines into input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// The prefabs, built once and shared by every scene. Prefabs are not in the engine's object
    /// list, so opening a scene never removes them and task stays non-null after the first Open.
    /// </summary>
    static GameObject task, line, treeItem, node;
    /// <summary>
    /// Triggers that got OnPointerDown at the last press and are still owed an OnPointerUp. Release
    /// and Open both empty this list.
    /// </summary>
    static List<EventTrigger> pressed = new List<EventTrigger>();

    public static void Main(string[] args)
    {
        // Both arguments are optional: a scene index, default 0, then a data folder, default
        // TaskTree under the local application data. A first argument that is not an integer makes
        // int.Parse throw.
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TaskTree");
        Open(args.Length > 0 ? int.Parse(args[0]) : 0, args.Length > 1 ? args[1] : data);
        string command;
        // The loop ends on a quit command, at end of input, or after a frame that set
        // Application.quitting. The flag is checked before the next line is read.
        while (!Application.quitting && (command = Console.ReadLine()) != null && Run(command)) { }
    }

    /// <summary>Opens scene `scene` with `dataFolder` as Application.persistentDataPath and runs its first frame.</summary>
    public static void Open(int scene, string dataFolder)
    {
        // Clears the held mouse, touches and pressed triggers so a repeated Open starts fresh.
        // mouseDown, scrollWheel and keys need no reset here, since Input.EndFrame clears them
        // after each frame.
        Application.persistentDataPath = dataFolder;
        Application.quitting = false;
        Input.mouseHeld = false;
        Input.touches = new Touch[0];
        pressed.Clear();
        if (task == null) Build();
        Engine.Open(scene);
    }

    /// <summary>Delivers one command inside one frame; false for quit.</summary>
    public static bool Run(string command)
    {
        // Runs of spaces are dropped, so a blank line is ignored and the loop keeps running.
        string[] a = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return true;
        switch (a[0])
        {
            case "quit":
                return false;
            case "show":
                // A frame with no input runs first, so pending Starts and this frame's Updates
                // show up in the print.
                Engine.Step(null);
                foreach (GameObject root in Engine.Roots) Show(root, "");
                break;
            case "click":
                // Each input runs inside Engine.Step, which catches exceptions. A bad id, a
                // missing argument or a missing component therefore prints an Error line instead
                // of ending the player.
                Engine.Step(() => Find(a[1]).GetComponent<Button>().onClick.Invoke());
                break;
            case "type":
                Engine.Step(() =>
                {
                    InputField field = Find(a[1]).GetComponent<InputField>();
                    // The words after the id are joined by single spaces, so 'type 7 milk  and
                    // eggs' sets 'milk and eggs'. With no words the text becomes empty, and
                    // onEndEdit still fires.
                    field.text = string.Join(" ", a.Skip(2));
                    field.onEndEdit.Invoke(field.text);
                });
                break;
            case "toggle":
                Engine.Step(() => Find(a[1]).GetComponent<Toggle>().isOn ^= true);
                break;
            case "press":
                Engine.Step(() =>
                {
                    Input.mousePosition = new Vector3(Number(a[1]), Number(a[2]), 0);
                    Input.mouseDown = Input.mouseHeld = true;
                    if (a.Length < 4) return;
                    // The walk climbs to the nearest object carrying an EventTrigger and stops at
                    // the root, which may have none and give an empty list. The new list replaces
                    // any earlier one; a press without an id keeps the earlier list.
                    Transform t = Find(a[3]).transform;
                    while (t.parent != null && t.GetComponent<EventTrigger>() == null) t = t.parent;
                    pressed = t.gameObject.GetComponents<EventTrigger>().ToList();
                    // Each trigger gets its own Catch, so one that throws does not stop the rest.
                    pressed.ForEach(trigger => Engine.Catch(() => trigger.OnPointerDown(new PointerEventData())));
                });
                break;
            case "move":
                // Only the position changes and a held mouse stays held, so press, move, release
                // expresses a drag.
                Engine.Step(() => Input.mousePosition = new Vector3(Number(a[1]), Number(a[2]), 0));
                break;
            case "release":
                Engine.Step(() =>
                {
                    Input.mouseHeld = false;
                    pressed.ForEach(trigger => Engine.Catch(() => trigger.OnPointerUp(new PointerEventData())));
                    pressed.Clear();
                });
                break;
            case "scroll":
                Engine.Step(() => Input.scrollWheel = Number(a[1]));
                break;
            case "touch":
                Engine.Step(() =>
                {
                    Touch[] last = Input.touches;
                    // Numbers are read as x, y pairs, and integer division drops an odd trailing
                    // one. For example, 'touch 10 20 30' gives one touch and 'touch' alone gives
                    // none.
                    Input.touches = new Touch[(a.Length - 1) / 2];
                    for (int i = 0; i < Input.touches.Length; i++)
                    {
                        Vector2 p = new Vector2(Number(a[1 + 2 * i]), Number(a[2 + 2 * i]));
                        // The delta is measured against the touch at the same index from the
                        // previous command. For example, (10, 20) then (15, 20) gives (5, 0); a
                        // touch at a new index gets zero.
                        Input.touches[i] = new Touch { position = p, deltaPosition = i < last.Length ? p - last[i].position : default };
                    }
                    // Exactly one touch acts as the mouse, and it counts as a new press only if
                    // the mouse was not already held. No touches or several touches clear
                    // mouseHeld.
                    Input.mouseDown = Input.touches.Length == 1 && !Input.mouseHeld;
                    Input.mouseHeld = Input.touches.Length == 1;
                    if (Input.mouseHeld) Input.mousePosition = new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, 0);
                });
                break;
            case "lift":
                Engine.Step(() =>
                {
                    // Unlike release, lift sends no OnPointerUp and leaves the pressed list as it
                    // is.
                    Input.touches = new Touch[0];
                    Input.mouseHeld = false;
                });
                break;
            case "key":
                // Key names parse case-insensitively, so 'key s' gives KeyCode.S. The key counts
                // as down for this frame only.
                Engine.Step(() => Input.keysDown.Add(Enum.Parse<KeyCode>(a[1], true)));
                break;
            default:
                Console.WriteLine("Unknown command: " + a[0]);
                break;
        }
        return true;
    }

    /// <summary>
    /// Invariant culture makes '1.5' parse the same way under any machine locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// At most two decimals are kept and trailing zeros are dropped: 200 prints as 200, and 1.256
    /// as 1.26.
    /// </summary>
    static string Format(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);

    static GameObject Find(string id)
    {
        // Every GameObject has a RectTransform in the engine stub, so this search covers all
        // active objects. Inactive ones, such as the root task's Remove button, are not found, and
        // ids restart from 1 on each scene open.
        GameObject found = UnityEngine.Object.FindObjectsOfType<RectTransform>().Select(t => t.gameObject).FirstOrDefault(o => o.id.ToString() == id);
        return found ?? throw new ArgumentException("no active object " + id);
    }

    static void Show(GameObject go, string indent)
    {
        if (!go.activeSelf) return;
        Vector3 p = go.transform.position;
        // Each line holds the id, name and world position, then any extras. For example, scene 1's
        // root task prints as 6 Task (0, 200).
        string s = indent + go.id + " " + go.name + " (" + Format(p.x) + ", " + Format(p.y) + ")";
        // An InputField's text wins over a Text on the same object, as on the menu's Name object,
        // which has both.
        if (go.TryGetComponent(out InputField field)) s += " \"" + field.text + "\"";
        else if (go.TryGetComponent(out Text text)) s += " \"" + text.text + "\"";
        if (go.TryGetComponent(out Toggle toggle)) s += toggle.isOn ? " on" : " off";
        if (go.TryGetComponent(out LineBetweenObjects _))
            s += " length " + Format(go.GetComponent<RectTransform>().sizeDelta.x) + " angle " + Format(go.transform.rotation.eulerAngles.z);
        if (go.TryGetComponent(out Camera camera)) s += " size " + Format(camera.orthographicSize);
        Console.WriteLine(s);
        for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, indent + "  ");
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        // x and y are taken as local to the parent; a null parent makes a root object.
        go.transform.SetParent(parent?.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static Button MakeButton(string name, GameObject parent, UnityAction onClick = null)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>A prefab copy saved in the scene, as the tree's root task or the root node: at (0, 200).</summary>
    static GameObject Copy(GameObject prefab, GameObject parent)
    {
        // Instantiate names the copy with (Clone), and setting the prefab name back tells this
        // scene copy apart from copies made while playing. The position is in world space and is
        // set after parenting.
        GameObject copy = UnityEngine.Object.Instantiate(prefab, parent.transform);
        copy.name = prefab.name;
        copy.transform.position = new Vector3(0, 200, 0);
        return copy;
    }

    static GameObject MakeCamera()
    {
        // With size 300 and the stub's 600-pixel screen height, one pixel is one world unit (2 *
        // 300 / 600 = 1). The screen centre (400, 300) maps to world (0, 0).
        GameObject camera = Make("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 300;
        return camera;
    }

    static void Build()
    {
        // A recipe runs once per Instantiate, on the new copy, so t and the listeners below belong
        // to that copy.
        task = GameObject.Prefab("Task", go =>
        {
            go.AddComponent<Image>();
            Task t = go.AddComponent<Task>();
            go.AddComponent<UIElementDragger>();
            go.AddComponent<UIElementTreeDragger>();
            t.data = Make("Description", go).AddComponent<InputField>();
            t.toggle = Make("Complete", go).AddComponent<Toggle>();
            t.toggle.onValueChanged.AddListener(_ => t.toggleComplete(t.toggle));
            t.positionOffset = new Vector3(0, -100, 0);
            t.offsetIncrease = new Vector3(50, 0, 0);
            MakeButton("Add", go).gameObject.AddComponent<AddTaskHandler>();
            MakeButton("Remove", go).gameObject.AddComponent<RemoveTaskHandler>();
        });
        // Registered under this path so Resources.Load can find it; the other prefabs reach
        // scripts only through fields.
        Resources.assets["Prefabs/Task"] = task;
        line = GameObject.Prefab("Line", go =>
        {
            go.AddComponent<Image>();
            go.AddComponent<LineBetweenObjects>();
        });
        treeItem = GameObject.Prefab("TreeItem", go =>
        {
            go.AddComponent<Button>();
            go.AddComponent<treeOnClick>();
            go.AddComponent<treeData>();
            Make("Label", go).AddComponent<Text>();
            Button remove = MakeButton("Remove", go);
            remove.onClick.AddListener(remove.gameObject.AddComponent<RemoveTree>().removeTree);
        });
        node = GameObject.Prefab("Node", go =>
        {
            go.AddComponent<Image>();
            TaskNode n = go.AddComponent<TaskNode>();
            go.AddComponent<UIElementDragger>();
            MakeButton("Add", go, n.addNewTask);
            MakeButton("Remove", go, n.removeTask);
        });

        // Builders run inside Engine.Open before its first frame. Each script's Awake runs as the
        // script is added, before the fields below are set, and Start runs only after the whole
        // scene is wired.
        Engine.scenes[0] = () =>
        {
            MakeCamera();
            Make("Trees").AddComponent<TreeManager>().treeItem = treeItem;
            GameObject newTree = Make("NewTree");
            nameNewTree namer = newTree.AddComponent<nameNewTree>();
            GameObject name = Make("Name", newTree);
            namer.input = name.AddComponent<InputField>();
            Text nameText = name.AddComponent<Text>();
            namer.continueButton = MakeButton("Continue", newTree, () => namer.openNewTree(nameText));
            Button exit = MakeButton("Exit", null);
            exit.onClick.AddListener(exit.gameObject.AddComponent<exitScript>().Exit);
        };
        Engine.scenes[1] = () =>
        {
            MakeCamera().AddComponent<CameraMovement>().pcInput = true;
            GameObject controller = Make("TreeController");
            controller.tag = "TreeController";
            TreeController tc = controller.AddComponent<TreeController>();
            GameObject canvas = Make("Canvas");
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<WorldRaycaster>();
            GameObject lines = Make("Lines", canvas);
            lines.tag = "Lines";
            lines.AddComponent<LineManager>().linePrefab = line;
            GameObject children = Make("ChildrenTasks", canvas);
            children.tag = "ChildrenTasks";
            GameObject root = Copy(task, children);
            // The copy is the only task so far, so the first RemoveTaskHandler found is its own.
            // Deactivating it hides it from show and from Find.
            root.GetComponentInChildren<RemoveTaskHandler>().gameObject.SetActive(false);
            tc.rootTask = root.GetComponent<Task>();
            MakeButton("Save", canvas).gameObject.AddComponent<SaveHandler>();
            MakeButton("Load", canvas).gameObject.AddComponent<LoadHandler>();
            MakeButton("Clear", canvas).gameObject.AddComponent<ClearSaveHandler>();
            Button menu = MakeButton("Menu", canvas);
            TreeSwitcher switcher = menu.gameObject.AddComponent<TreeSwitcher>();
            menu.onClick.AddListener(() => switcher.sceneSwitcher(0));
        };
        Engine.scenes[2] = () =>
        {
            MakeCamera();
            LineManager lineManager = Make("Lines").AddComponent<LineManager>();
            lineManager.linePrefab = line;
            GameObject children = Make("ChildrenNodes");
            TaskNode root = Copy(node, children).GetComponent<TaskNode>();
            TaskNodeManager manager = Make("Nodes").AddComponent<TaskNodeManager>();
            manager.fileName = "nodes";
            manager.rootNode = root;
            manager.TaskPrefab = node;
            manager.lineManager = lineManager;
            manager.parent = children;
            root.manager = manager;
        };
    }
}
