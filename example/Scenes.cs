/*
 * Builds the program's scenes in code and registers them with Host under the names Initialization,
 * Menu and Course. Register also lists Menu and Course in the Addressables catalog with their
 * download sizes. Each builder creates objects through Make, adds components and fills their
 * fields, writing private serialized fields by reflection with Set, then links buttons to methods
 * with AddListener. Initialization opens Menu by address, Menu offers several ways to reach
 * Course, and Course assembles the models, two world-space panels, their controls and a three-step
 * HCoursePlayer.
 */
using System.Collections.Generic;
using System.Reflection;
using Jalvatec.Course;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The program's three scenes, built in code and wired as a designer wires them in the inspector.
/// </summary>
public static class Scenes
{
    public const long MB = 1024 * 1024;

    /// <summary>Registers the scenes by name, fills the remote catalog and sets the version.</summary>
    public static void Register()
    {
        Host.RegisterScene("Initialization", () => Initialization("Menu"));
        Host.RegisterScene("Menu", Menu);
        Host.RegisterScene("Course", Course);
        // At Addressables.downloadRate of 16 MB a second, Menu takes 0.25 seconds of frame time
        // and Course 2.5; once downloaded, an address reports 0 bytes missing for the rest of the
        // process.
        Addressables.AddToCatalog("Menu", "Menu", 4 * MB);
        Addressables.AddToCatalog("Course", "Course", 40 * MB);
        Application.version = "1.4.2";
    }

    /// <summary>The start-up loader, downloading and opening the scene at the address.</summary>
    public static void Initialization(string address)
    {
        var canvas = Panel("Canvas");
        // The loader is a root object outside the canvas, while its slider, feedback text and
        // spinner live on the canvas.
        var init = Make("Initialization").AddComponent<Initialization>();
        init.scene = new AssetReference(address);
        init.progressSlider = Make("Progress", canvas).AddComponent<Slider>();
        init.feedback = Text("Feedback", canvas, "");
        init.spinner = Make("Spinner", canvas, false).AddComponent<Image>();
        init.spinner.sprite = new Sprite { name = "Spinner" };
    }

    public static void Menu()
    {
        var play = Make("PlaySettings").AddComponent<PlaySettings>();
        var canvas = Panel("Canvas");
        // Each mode button calls one PlaySettings method; LaunchVR reuses SetVRMode and carries
        // LaunchVRButton besides.
        Button("Desktop", canvas, play.SetDesktopMode);
        Button("VR", canvas, play.SetVRMode);
        Button("Mobile", canvas, play.SetMobileMode);
        Button("LaunchVR", canvas, play.SetVRMode).gameObject.AddComponent<LaunchVRButton>();

        var loader = Make("SceneLoader", canvas).AddComponent<SceneLoader>();
        // SceneLoader keeps these as private serialized fields, so Set assigns them by their exact
        // field names.
        Set(loader, "progressSlider", Make("LoadProgress", canvas).AddComponent<Slider>());
        Set(loader, "progressText", Text("LoadText", canvas, ""));
        Set(loader, "labelText", Text("LoadLabel", canvas, "Choose a course"));

        var course = Button("Course", canvas, null);
        var courseRef = course.gameObject.AddComponent<SceneReference>();
        courseRef.sceneRef = new AssetReference("Course");
        // Runtime listeners run in the order added, so SetScene runs before the loader's LoadScene
        // on each click.
        course.onClick.AddListener(courseRef.SetScene);
        course.onClick.AddListener(loader.LoadScene);
        Button("Cancel", canvas, loader.CancelAllLoads);

        // Direct and Open reach the same scene without the loader: Direct by the plain name in
        // directRef, Open through sceneRef and its own SceneReference's LoadScene.
        var direct = Button("Direct", canvas, null);
        var directRef = direct.gameObject.AddComponent<SceneReference>();
        directRef.directRef = "Course";
        direct.onClick.AddListener(directRef.LoadSceneDirect);
        var open = Button("Open", canvas, null);
        var openRef = open.gameObject.AddComponent<SceneReference>();
        openRef.sceneRef = new AssetReference("Course");
        open.onClick.AddListener(openRef.LoadScene);
        Text("Version", canvas, "").gameObject.AddComponent<VersionNumber>();
    }

    public static void Course()
    {
        // Engine, Wheel and Frame sit on layer 8 and Seat on layer 0; Seat and Frame start
        // inactive, and only Engine gets a MeshCollider.
        var models = Make("Models");
        models.AddComponent<RotationSystem>();
        var engine = Part("Engine", models, "Steel", 8, true);
        engine.AddComponent<MeshCollider>();
        var wheel = Part("Wheel", models, "Rubber", 8, true);
        var seat = Part("Seat", models, "Leather", 0, false);
        var frame = Part("Frame", models, "Paint", 8, false);
        var red = new Material("Red");
        var blue = new Material("Blue");

        var desktopCamera = Make("DesktopCamera");
        desktopCamera.AddComponent<Camera>();
        desktopCamera.AddComponent<CameraZoom>();
        var vrRig = Make("VRRig");
        // The eye camera is a child of the rig with a 90 degree field of view, apart from the
        // desktop camera that carries CameraZoom.
        Make("CenterEye", vrRig.transform).AddComponent<Camera>().fieldOfView = 90;

        // The panels are saved in their headset layout; PlatformSwitch redoes them for the mode.
        var left = Panel("LeftPanel");
        var right = Panel("RightPanel");
        foreach (var panel in new[] { left, right })
        {
            panel.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            panel.gameObject.AddComponent<OVRRaycaster>();
        }
        var vrLeft = VRTemplate("VRLeftTemplate", -1);
        var vrRight = VRTemplate("VRRightTemplate", 1);

        Text("CourseTitle", left, "").gameObject.AddComponent<CourseTitle>();
        Text("StepTitle", left, "").gameObject.AddComponent<StepTitle>();
        Text("StepInstructions", left, "").gameObject.AddComponent<StepInstructions>();
        var hint = Text("Hint", left, "Point at a part to read its name").gameObject;
        hint.SetActive(false);

        var objectives = Text("Objectives", left, "Objectives").gameObject.AddComponent<StepObjectives>();
        // The row's Title, Instruction and Check children are built before HoldAside is called, so
        // whatever it returns carries all three.
        var row = Make("ObjectiveRow");
        Text("Title", row.transform, "");
        Text("Instruction", row.transform, "");
        Make("Check", row.transform).AddComponent<Image>().sprite = new Sprite { name = "Box" };
        objectives.objectivePrefab = Host.HoldAside(row);
        objectives.objectiveCompletedSprite = new Sprite { name = "Tick" };
        objectives.objectiveCompletedSound = new AudioClip { name = "Chime" };

        var labels = Make("Labels").AddComponent<StepLabels>();
        // The tag starts inactive under the right panel; Label fills labelText and activates it on
        // mouse enter and hides it on exit, and the text sits on the tag itself.
        labels.labelObject = Make("LabelTag", right, false);
        labels.labelText = labels.labelObject.AddComponent<TextMeshProUGUI>();

        // A navigation button's role comes from navType, yet its click listener is still added by
        // hand, since Button adds none for a null action.
        var back = Button("Back", right, null).gameObject.AddComponent<StepNavButton>();
        back.navType = StepNavButton.Nav.DecrementButton;
        back.GetComponent<Button>().onClick.AddListener(back.DecrementSlide);
        var next = Button("Next", right, null).gameObject.AddComponent<StepNavButton>();
        next.navType = StepNavButton.Nav.IncrementButton;
        next.GetComponent<Button>().onClick.AddListener(next.IncrementSlide);
        Text("Progress", right, "").gameObject.AddComponent<StepNavButton>().navType = StepNavButton.Nav.ProgressText;
        Button("Restart", right, () => next.Slide(0));

        var popups = Make("Popups", right).AddComponent<PopupManager>();
        // The popup starts inactive, and ClosePopup sits inside it, so Run reports ClosePopup
        // missing until something shows the popup.
        var popup = Make("Popup", right, false);
        popups.popupPanels = new List<GameObject> { popup };
        popups.titles = new List<TMP_Text> { Text("PopupTitle", popup.transform, "") };
        popups.instructions = new List<TMP_Text> { Text("PopupInstruction", popup.transform, "") };
        popups.images = new List<Image> { Make("PopupImage", popup.transform).AddComponent<Image>() };
        popups.onSlideChange = new UnityEvent();
        popups.onSlideChange.AddListener(() => popups.SetPopup(false));
        Button("ShowTitle", right, () => popups.SetTitle("Safety first"));
        Button("ShowInstruction", right, () => popups.SetInstruction("Switch the engine off before you touch it"));
        var diagram = new Sprite { name = "Diagram" };
        Button("ShowImage", right, () => popups.SetImage(diagram));
        Button("ClosePopup", popup.transform, () => popups.SetPopup(false));

        var drawer = Make("Drawer", right).AddComponent<PopoutPanel>();
        // PopoutPanel keeps both buttons in private serialized fields; the buttons already call
        // the drawer's own Retract and Expand.
        Set(drawer, "retractButton", Button("Retract", right, drawer.Retract));
        Set(drawer, "expandButton", Button("Expand", right, drawer.Expand));
        drawer.onSlideChange = new UnityEvent();
        drawer.onSlideChange.AddListener(drawer.Expand);

        var animator = Make("Animated", models.transform).AddComponent<Animator>();
        // Spin lasts 2 seconds and loops, Open lasts 1 second and does not; each gets its own
        // scrubber below.
        animator.clips.Add(new AnimationClip { name = "Spin", length = 2, isLooping = true });
        animator.clips.Add(new AnimationClip { name = "Open", length = 1 });
        Scrubber("Spin", right, animator, animator.clips[0]);
        Scrubber("Open", right, animator, animator.clips[1]);

        var link = Make("RotationLink", right).AddComponent<RotationSystemLink>();
        link.rots.Add(models.GetComponent<RotationSystem>());
        link.select = Button("SelectMode", right, link.ToggleRotationActive);
        link.rotate = Button("RotateMode", right, link.ToggleRotationActive);
        // RotateMode starts non-interactable, so Run reports it off and only SelectMode can be
        // clicked at first; both call the same toggle.
        link.rotate.interactable = false;
        Button("ResetRotation", right, Make("RotationFinder").AddComponent<RotationSystemFinder>().ResetAllRotationSystems);
        Button("ResetZoom", right, CameraZoom.ResetZoom);
        Button("LockZoom", right, () => CameraZoom.SetZoom(false));

        var events = Make("EventSystem");
        events.AddComponent<EventSystem>();
        events.AddComponent<OVRInputModule>();
        var menu = Button("Menu", right, null).gameObject.AddComponent<SceneReference>();
        menu.directRef = "Menu";
        menu.GetComponent<Button>().onClick.AddListener(menu.LoadSceneDirect);

        // Step 1 shows the two parts that start active and labels only the engine; entering it
        // puts a welcome title in the popup.
        var step1 = new Step
        {
            titleText = "Overview",
            stepInstructions = "Point at the engine to read its name, then click it.",
            visibility_show_targets = new[] { engine, wheel },
            labels = new List<CourseLabel> { new CourseLabel { target = engine, text = "Engine block" } },
            objectives = new List<Objective> { new Objective { objectiveTitle = "Find the engine", objectiveInstruction = "Click the engine", actionTarget = engine } },
            onSlideEnter = new UnityEvent()
        };
        step1.onSlideEnter.AddListener(() => popups.SetTitle("Welcome to the engine tour"));
        // Step 2 shows Seat, which starts inactive, and has three objectives: one flagged
        // hideObjective targeting Frame, which this step does not list, and one with no
        // actionTarget.
        var step2 = new Step
        {
            titleText = "The wheel",
            stepInstructions = "Find the front wheel and the seat.",
            visibility_show_targets = new[] { wheel, seat },
            labels = new List<CourseLabel> { new CourseLabel { target = wheel, text = "Front wheel" }, new CourseLabel { target = seat, text = "Seat" } },
            objectives = new List<Objective>
            {
                new Objective { objectiveTitle = "Find the wheel", objectiveInstruction = "Click the wheel", actionTarget = wheel },
                new Objective { objectiveTitle = "Inspect the frame", objectiveInstruction = "Hidden until the frame shows", actionTarget = frame, hideObjective = true },
                new Objective { objectiveTitle = "Read the manual", objectiveInstruction = "Nothing to click" }
            },
            swapTargets = new List<SwapTarget> { new SwapTarget { newMaterial = red, targets = new List<GameObject> { wheel } } },
            _position = new Vector3(0, 0.5f, 0),
            _rotation = new Vector3(0, 45, 0),
            onSlideEnter = new UnityEvent(),
            onSlideExit = new UnityEvent()
        };
        step2.onSlideEnter.AddListener(() => hint.SetActive(true));
        step2.onSlideExit.AddListener(() => hint.SetActive(false));
        // Step 3 recolours frame and seat blue in one swap and scales by 1.5 on each axis, with no
        // labels or slide events.
        var step3 = new Step
        {
            titleText = "The frame",
            stepInstructions = "Check the seat on the frame.",
            visibility_show_targets = new[] { frame, seat },
            objectives = new List<Objective> { new Objective { objectiveTitle = "Check the seat", objectiveInstruction = "Click the seat", actionTarget = seat } },
            swapTargets = new List<SwapTarget> { new SwapTarget { newMaterial = blue, targets = new List<GameObject> { frame, seat } } },
            _scale = new Vector3(1.5f, 1.5f, 1.5f)
        };
        var course = Make("Course");
        var player = course.AddComponent<HCoursePlayer>();
        player.courseName = "Engine Tour";
        // MaterialSwitch reads this hoverMaterial through FindObjectOfType on mouse enter, and
        // keeps the current look when it is null.
        player.geometryOffset = models.transform;
        player.hoverMaterial = new Material("Highlight");
        player.slides = new[] { step1, step2, step3 };
        Button("SkipBack", right, player.DecrementSlide);
        Button("SkipNext", right, player.IncrementSlide);
        var platform = course.AddComponent<PlatformSwitch>();
        // PlatformSwitch's fields are private, so Set writes them by exact name; each panel array
        // holds the single panel of its side.
        Set(platform, "desktopCamera", desktopCamera);
        Set(platform, "vrCameraRig", vrRig);
        Set(platform, "vrLeftUISettings", vrLeft);
        Set(platform, "vrRightUISettings", vrRight);
        Set(platform, "leftPanels", new[] { (RectTransform)left });
        Set(platform, "rightPanels", new[] { (RectTransform)right });
    }

    /// <summary>
    /// One slider and two buttons per clip: slider value changes call Scrub, so setting SpinSlider
    /// from Run drives the Spin clip, and the buttons are named PlaySpin and PauseSpin.
    /// </summary>
    static void Scrubber(string name, Transform parent, Animator animator, AnimationClip clip)
    {
        var scrub = Make(name + "Scrub", parent).AddComponent<AnimScrub>();
        scrub.animator = animator;
        scrub.animClip = clip;
        scrub.progressSlider = Make(name + "Slider", parent).AddComponent<Slider>();
        scrub.progressSlider.onValueChanged.AddListener(scrub.Scrub);
        scrub.playButton = Button("Play" + name, parent, scrub.Play);
        scrub.pauseButton = Button("Pause" + name, parent, scrub.Pause);
    }

    /// <summary>A headset panel's place, on the side given (-1 left, 1 right) and turned to face the eye.</summary>
    static RectTransform VRTemplate(string name, float side)
    {
        var template = Make(name).AddComponent<RectTransform>();
        // Side -1 puts the left template at x -0.6 turned -20 degrees about the up axis, side 1
        // the right at x 0.6 turned 20; both sit 1.4 up and 1.2 forward.
        template.anchoredPosition3D = new Vector3(0.6f * side, 1.4f, 1.2f);
        template.sizeDelta = new Vector2(400, 600);
        template.rotation = Quaternion.Euler(new Vector3(0, 20 * side, 0));
        // At 0.002 scale the 400 by 600 size spans 0.8 by 1.2 world units.
        template.localScale = new Vector3(0.002f, 0.002f, 0.002f);
        return template;
    }

    static GameObject Part(string name, GameObject models, string material, int layer, bool active)
    {
        var part = Make(name, models.transform, active);
        part.layer = layer;
        part.AddComponent<MeshRenderer>().materials = new[] { new Material(material) };
        part.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = name + "Mesh" };
        return part;
    }

    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        // SetParent(null) leaves the object at the root; created inactive, it and its whole
        // subtree stay out of Show and GameObject.Find.
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    static Transform Panel(string name)
    {
        var panel = Make(name);
        // RectTransform goes on first, replacing the plain Transform, so the returned transform is
        // that RectTransform and the casts in Course and Show hold.
        panel.AddComponent<RectTransform>();
        panel.AddComponent<Canvas>();
        return panel.transform;
    }

    static TMP_Text Text(string name, Transform parent, string text)
    {
        var label = Make(name, parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static Button Button(string name, Transform parent, UnityAction onClick)
    {
        var button = Make(name, parent).AddComponent<Button>();
        // A null action adds no listener, so callers can wire listeners after adding their own
        // components.
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    /// <summary>Sets a private [SerializeField], as the inspector does.</summary>
    static void Set(object target, string field, object value)
    {
        // A wrong field name makes GetField return null, and SetValue then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
