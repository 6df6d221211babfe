// The start: plays the engine's part for the scripts. It builds the scenes in code, wired as their
// inspectors would be, then reads typed commands for keys, mouse and UI clicks and prints what
// happened.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Reads one command per line from standard input and ends when ReadLine returns null at the
    /// end of input.
    /// </summary>
    public static void Main()
    {
        Boot();
        Console.WriteLine("Commands: key K... [N] | mouse X Y [N] | wait N | click METHOD | select A B | type digits|phone TEXT | move NAME X Y Z | show NAME");
        for (string line; (line = Console.ReadLine()) != null;) Run(line);
    }

    // Fills the build list and opens the main menu.
    public static void Boot()
    {
        Engine.Reset();
        // Clearing first keeps the scene indices at 0 to 2 when Boot runs again.
        SceneManager.buildList.Clear();
        SceneManager.buildList.Add(("MainMenu", Menu));
        // Level01 and Level02 share the Level builder, so both load the same room.
        SceneManager.buildList.Add(("Level01", Level));
        SceneManager.buildList.Add(("Level02", Level));
        // LoadScene only marks the scene as pending. The first frame builds the menu at its end,
        // and the second gives the menu's behaviours Awake, Start and their first Update, which is
        // why two frames run.
        SceneManager.LoadScene(0);
        Frames(2);
    }

    /// <summary>
    /// Parses one command and runs the frames it asks for. An exception from any command becomes an
    /// error line. Input is released and the status is printed after every command, including a
    /// failed one.
    /// </summary>
    public static void Run(string line)
    {
        // Runs of spaces are dropped, so no argument can hold a space. A blank line does nothing
        // and prints nothing.
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return;
        try
        {
            switch (a[0])
            {
                case "key":
                    // Every argument that does not start with a digit must be a KeyCode name in
                    // its exact case. Otherwise Enum.Parse throws and no frame runs.
                    foreach (var k in a.Skip(1).Where(k => !char.IsDigit(k[0]))) Input.held.Add(Enum.Parse<KeyCode>(k));
                    // A trailing number is the frame count: "key W Space 3" holds W and Space for
                    // three frames. GetKeyDown is true only in the first of them, because the end
                    // of each frame copies the held keys into the previous set.
                    Frames(char.IsDigit(a[^1][0]) ? int.Parse(a[^1]) : 1);
                    break;
                case "mouse":
                    (Input.mouseX, Input.mouseY) = (float.Parse(a[1]), float.Parse(a[2]));
                    // The axes keep these values for every frame of the command and are zeroed
                    // afterwards, so "mouse 5 0 3" reads Mouse X as 5 in each of three frames.
                    Frames(a.Length > 3 ? int.Parse(a[3]) : 1);
                    break;
                case "wait":
                    Frames(int.Parse(a[1]));
                    break;
                case "click":
                    // Takes the first behaviour on an active object whose type has a public
                    // parameterless method of that name, skipping methods declared on
                    // MonoBehaviour itself. Only one behaviour is called even if several match.
                    var button = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Select(b => (b, m: b.GetType().GetMethod(a[1], Type.EmptyTypes)))
                        .FirstOrDefault(x => x.m != null && x.m.DeclaringType != typeof(MonoBehaviour));
                    // The default tuple has a null behaviour, which means no match was found.
                    if (button.b == null) throw new Exception("no button " + a[1]);
                    button.m.Invoke(button.b, null);
                    Frames(1);
                    break;
                case "select":
                    // Sets both values directly without running a frame. The first number goes to
                    // the dropdown without a placeholder, the second to the one with it.
                    Find("Dropdown").GetComponent<TMP_Dropdown>().value = int.Parse(a[1]);
                    Find("PlaceholderDropdown").GetComponent<TMP_Dropdown>().value = int.Parse(a[2]);
                    break;
                case "type":
                    // Any word other than "digits" picks the phone field and the phone validator.
                    var field = Find(a[1] == "digits" ? "DigitField" : "PhoneField").GetComponent<TextMeshProUGUI>();
                    TMP_InputValidator validator = a[1] == "digits" ? new TMP_DigitValidator() : new TMP_PhoneNumberValidator();
                    string text = field.text;
                    // Typing always resumes at the end of the field's current text, so repeated
                    // type commands append to it.
                    int caret = text.Length;
                    // Text and caret are passed by reference, so whatever Validate does to them
                    // carries over to the next character. No frame runs for this command.
                    foreach (char ch in a[2]) validator.Validate(ref text, ref caret, ch);
                    field.text = text;
                    Console.WriteLine(a[1] + ": " + text + " (caret " + caret + ")");
                    break;
                case "move":
                    // Sets the world position, then runs one frame so physics and triggers see the
                    // new place.
                    Find(a[1]).transform.position = new Vector3(float.Parse(a[2]), float.Parse(a[3]), float.Parse(a[4]));
                    Frames(1);
                    break;
                case "show":
                    var g = Find(a[1]);
                    // Skip(1) leaves out the Transform, which is always the first component; the
                    // rest print through their ToString.
                    Console.WriteLine(g.name + " at " + g.transform.position + " angles " + g.transform.eulerAngles + (g.activeSelf ? " active: " : " inactive: ")
                        + string.Join(", ", g.GetComponents<Component>().Skip(1)));
                    break;
                default:
                    throw new Exception("unknown command " + a[0]);
            }
        }
        catch (Exception e)
        {
            // A method reached by click is invoked through reflection, which wraps its exception,
            // so the inner message is shown when there is one.
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
        // Releasing here means no key or mouse movement stays held into the next command.
        Input.ReleaseAll();
        Console.WriteLine("[" + SceneManager.GetActiveScene().name + "] timeScale " + Time.timeScale + ", cursor " + Cursor.lockState + (Cursor.visible ? ", visible" : ", hidden"));
    }

    /// <summary>
    /// Each frame advances time by 0.02 s times timeScale. At timeScale 0, FixedUpdate and physics
    /// stop but Update still runs.
    /// </summary>
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    /// <summary>
    /// Throwing here turns a wrong name into a clear "no object" error line instead of a null
    /// reference later on.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new Exception("no object " + name);

    /// <summary>
    /// The parent is set before the position so that x, y and z are local to the parent. In the
    /// other order, the parent setter would keep them as world coordinates.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, float z = 0, Transform parent = null)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// Returns the object rather than the collider so calls can chain. The box is centred on the
    /// object with the given full size along x, y and z.
    /// </summary>
    static GameObject Box(GameObject g, float x, float y, float z, bool trigger = false)
    {
        var c = g.AddComponent<Collider>();
        c.size = new Vector3(x, y, z);
        c.isTrigger = trigger;
        return g;
    }

    // Sets a private serialized field, as the inspector does.
    static void Wire(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Builds the menu scene, including the objects that the select and type commands look up by
    /// name.
    /// </summary>
    static void Menu()
    {
        var menu = Make("MainMenu").AddComponent<MainMenu>();
        menu.audioSource = menu.gameObject.AddComponent<AudioSource>();
        menu.MainMenuUI = Make("MainMenuUI");
        menu.ControlsUI = Make("ControlsUI");

        var music = Make("Music");
        music.AddComponent<AudioSource>().Play();
        music.AddComponent<MusicClass>();

        var sample = Make("DropdownSample").AddComponent<DropdownSample>();
        Wire(sample, "text", Make("DropdownText").AddComponent<TextMeshProUGUI>());
        Wire(sample, "dropdownWithoutPlaceholder", Make("Dropdown").AddComponent<TMP_Dropdown>());
        var placeholder = Make("PlaceholderDropdown").AddComponent<TMP_Dropdown>();
        // Only the placeholder dropdown starts at -1; select later overwrites both values.
        placeholder.value = -1;
        Wire(sample, "dropdownWithPlaceholder", placeholder);
        Make("DigitField").AddComponent<TextMeshProUGUI>();
        Make("PhoneField").AddComponent<TextMeshProUGUI>();
    }

    // A 20 x 20 room with its floor at y = 0; the player starts in the middle facing +z.
    static void Level()
    {
        // The box spans y -1 to 0, so its top is the floor. Layer 3 is the bit that WhatIsGround
        // selects below.
        Box(Make("Ground", 0, -0.5f, 0), 20, 1, 20).layer = 3;
        // Walls are centred 10.5 from the middle and are 1 thick, so their inner faces are at plus
        // or minus 10. North and south run 22 along x and east and west 22 along z, closing the
        // corners, and all span y 0 to 6.
        foreach (var (name, x, z) in new[] { ("WallNorth", 0f, 10.5f), ("WallSouth", 0f, -10.5f), ("WallEast", 10.5f, 0f), ("WallWest", -10.5f, 0f) })
            Box(Make(name, x, 3, z), x == 0 ? 22 : 1, 6, x == 0 ? 1 : 22).tag = "Wall";

        // The 1 x 2 x 1 box centred at y 1 stands on the floor from y 0 to 2, matching
        // playerHeight 2.
        var player = Box(Make("Player", 0, 1, 0), 1, 2, 1);
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        var move = player.AddComponent<PlayerMovemement>();
        (move.moveSpeed, move.groundDrag, move.jumpForce, move.jumpCooldown, move.inAir, move.playerHeight) = (6, 5, 6, 0.25f, 0.4f, 2);
        // 1 << 3 = 8 selects only layer 3, the ground.
        move.WhatIsGround = 1 << 3;
        move.orientation = Make("Orientation", 0, 0, 0, player.transform).transform;
        // OnGround sits 1 below the player's centre, at its feet (world y 0); OnWall sits at the
        // centre.
        Wire(move, "OnGround", Make("OnGround", 0, -1, 0, player.transform).transform);
        Wire(move, "OnWall", Make("OnWall", 0, 0, 0, player.transform).transform);

        // The holder is not a child of the player. It starts at world y 1.6, the same height as
        // CameraPos (1 + 0.6), which MoveCamera receives.
        var holder = Make("CameraHolder", 0, 1.6f, 0);
        holder.AddComponent<MoveCamera>().cameraPos = Make("CameraPos", 0, 0.6f, 0, player.transform).transform;
        // The camera and the movement script share the same orientation transform.
        var cam = Make("Camera", 0, 0, 0, holder.transform).AddComponent<playerCam>();
        (cam.Xsens, cam.Ysens, cam.orientation) = (100, 100, move.orientation);
        player.AddComponent<PlayerTeleportHandler>().MainCamera = cam.transform;

        // The portals start far below the room and 10 units apart, so their triggers touch neither
        // the player nor each other.
        var red = Portal("RedPortal", -50, player, move.orientation);
        var blue = Portal("BluePortal", -60, player, move.orientation);
        // Linking both ways lets each portal send to the other, so both must exist first.
        Link(red, blue);
        Link(blue, red);

        // The gun is a child of the camera, half a unit ahead along the camera's own z.
        var gunScript = Make("Gun", 0, 0, 0.5f, cam.transform).AddComponent<gun>();
        gunScript.audio = gunScript.gameObject.AddComponent<AudioSource>();
        var prefab = Box(Make("Bullet"), 0.2f, 0.2f, 0.2f);
        // An inactive prefab runs no scripts and takes no part in physics; a clone made by
        // Instantiate is active.
        prefab.SetActive(false);
        // InvisiblePortal points at the prefab itself. Instantiate repoints references into the
        // copied hierarchy at the clone's own parts, while the two portals stay shared.
        var shot = prefab.AddComponent<bullet>();
        (shot.InvisiblePortal, shot.PortalObject, shot.PortalObject2) = (prefab, red, blue);
        // The gun receives this Rigidbody, so instantiating it returns the clone's Rigidbody.
        gunScript.projectile = prefab.AddComponent<Rigidbody>();

        var ui = Make("PortalUI").AddComponent<PortalUIColor>();
        (ui.redPortal, ui.bluePortal) = (Make("RedUI"), Make("BlueUI"));
        ui.redPortal.AddComponent<Image>();
        ui.bluePortal.AddComponent<Image>();

        var pause = Make("PauseControl").AddComponent<PauseControl>();
        (pause.gamePause, pause.crosshair) = (Make("PauseMenu"), Make("Crosshair"));

        // The plate spans y -0.1 to 0.3, low enough that the player's box (y 0 to 2) overlaps it
        // when standing over it.
        var plate = Box(Make("Plate", -6, 0.1f, 0), 2, 0.4f, 2, true).AddComponent<DoorOpen>();
        (plate.DoorO, plate.DoorC, plate.PresD, plate.PresU) = ("DoorOpen", "DoorClose", "PlateDown", "PlateUp");
        Wire(plate, "PP", plate.gameObject.AddComponent<Animator>());
        // The door has an Animator but no collider, so it never blocks movement.
        Wire(plate, "myDoor", Make("Door", -6, 1.5f, 9).AddComponent<Animator>());

        // With its own Rigidbody the box counts as a body, so moving it onto the plate or the
        // finish sends them trigger messages.
        var box = Box(Make("Box", 6, 0.5f, -6), 1, 1, 1);
        box.tag = "box";
        box.AddComponent<Rigidbody>();

        // The finish is a 2-unit trigger around (0, 1, -8), near the south wall.
        var finish = Box(Make("Finish", 0, 1, -8), 2, 2, 2, true);
        finish.AddComponent<FinishLevel>();
        finish.AddComponent<AudioSource>();
    }

    // A portal parked below the room: its placer stands 2 units in front of it (a placed portal
    // faces into its wall), with the rotation placer and the velocity placer under it.
    static GameObject Portal(string name, float y, GameObject player, Transform orientation)
    {
        // The order of the Make calls below fixes the child indices that Link reads. Under the
        // portal, 0 is the placer, 1 the player tracker and 2 the velocity tracker. Under the
        // placer, 0 is the rotation placer and 1 the velocity placer.
        var portal = Box(Make(name, 0, y, 0), 2, 2, 2, true);
        portal.AddComponent<PortalThing>();
        var placer = Make(name + "Placer", 0, 0, -2, portal.transform);
        // Turning 180 degrees about y gives the placer the opposite forward to the portal's.
        placer.transform.localRotation = Quaternion.Euler(0, 180, 0);
        Make(name + "RotationPlacer", 0, 0, 0, placer.transform);
        Make(name + "VelocityPlacer", 0, 0, 0, placer.transform);
        Make(name + "PlayerTracker", 0, 0, 0, portal.transform).AddComponent<PlayerTracker>().orientation = orientation;
        Make(name + "VelocityTracker", 0, 0, 0, portal.transform).AddComponent<VelocityTracker>().Player = player;
        return portal;
    }

    // What goes into one portal comes out of the other one's placer.
    static void Link(GameObject from, GameObject to)
    {
        // The entry portal's trackers are aimed at the exit portal's placers, found by the child
        // indices that Portal sets up.
        var placer = to.transform.GetChild(0);
        from.GetComponent<PortalThing>().PortalObjectPlacer = placer.gameObject;
        from.transform.GetChild(1).GetComponent<PlayerTracker>().otherPortalRotationPlacer = placer.GetChild(0);
        from.transform.GetChild(2).GetComponent<VelocityTracker>().OtherPortalVelocityPlacer = placer.GetChild(1);
    }
}
