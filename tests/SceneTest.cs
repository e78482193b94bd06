using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's world is one per process, as Unity's is, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds what a scene holds from the game's own classes, sets their fields as a scene does, runs frames
// and plays the player's hand. The camera sits 10 in front of the z = 0 plane and looks along z.
public abstract class SceneTest
{
    protected const int InteractableLayer = 6, SnapLayer = 7;
    protected static readonly AnimationCurve Linear = AnimationCurve.Linear(0, 0, 1, 1);
    static readonly float PixelsPerUnit = 540 / (10 * (float)System.Math.Tan(System.Math.PI / 6));

    protected Camera MainCamera;
    protected MouseOrbit Orbit;
    protected MouseDragObject Drag;
    protected ObjectInspector Inspector;
    protected TwistObject Twist;
    protected InteractionSystem Interaction;

    protected SceneTest() => Host.Reset();

    protected static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    protected static void Frames(int count = 1)
    {
        for (var i = 0; i < count; i++)
            Host.RunFrame();
    }

    // Puts the mouse over a point of the z = 0 plane.
    protected static void MouseOver(Vector3 point) =>
        Host.SetMousePosition(960 + point.x * PixelsPerUnit, 540 + point.y * PixelsPerUnit);

    protected static void Press(int button)
    {
        Host.SetMouseButton(button, true);
        Frames();
    }

    protected static void Release(int button)
    {
        Host.SetMouseButton(button, false);
        Frames();
    }

    protected static void Click(int button = 0)
    {
        Press(button);
        Release(button);
    }

    protected static void AssertNear(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
        Assert.Equal(expected.z, actual.z, 3);
    }

    // An object of a prefab: a unit box collider on the interactable layer, an Interactable and a body.
    protected static Interactable AddInteractable(string name, Vector3 position,
        InteractableTypeEnum type = InteractableTypeEnum.Default, bool withBody = true)
    {
        var interactable = Add<Interactable>(name);
        interactable.gameObject.layer = InteractableLayer;
        interactable.transform.position = position;
        interactable.gameObject.AddComponent<Collider>();
        if (withBody)
            interactable.gameObject.AddComponent<Rigidbody>();
        interactable.InteractableType = type;
        interactable.LerpCurve = Linear;
        return interactable;
    }

    protected static SnapTriggerZone AddZone(string tag, Vector3 position)
    {
        var zone = Add<SnapTriggerZone>("Zone");
        zone.gameObject.tag = tag;
        zone.gameObject.layer = SnapLayer;
        zone.transform.position = position;
        zone.gameObject.AddComponent<MeshRenderer>();
        zone.gameObject.AddComponent<Collider>();
        zone.JointTarget = Add<Rigidbody>("Couch");
        return zone;
    }

    // The camera rig and the interaction system that every level holds.
    protected void AddInteractionSystem()
    {
        MainCamera = Add<Camera>("Main Camera");
        MainCamera.gameObject.tag = "MainCamera";
        MainCamera.transform.position = new Vector3(0, 0, -10);
        Orbit = MainCamera.gameObject.AddComponent<MouseOrbit>();
        Orbit.target = new GameObject("Orbit Target").transform;
        Orbit.LerpCurve = Linear;
        Twist = MainCamera.gameObject.AddComponent<TwistObject>();
        Twist.enabled = false;

        Drag = Add<MouseDragObject>("Drag Anchor");
        Drag.DragJoint = Drag.gameObject.AddComponent<SpringJoint>();
        Drag.CameraTransform = MainCamera.transform;
        Drag.SnapLayer = 1 << SnapLayer;
        Drag.PopSound = Add<AudioSource>("Pop");

        Inspector = Add<ObjectInspector>("Inspector");
        Inspector.InspectableLocation = new GameObject("Inspectable Location").transform;
        Inspector.InspectableLocation.position = new Vector3(0, 0, -5);
        Inspector.LerpCurve = Linear;
        Inspector.ObjectControl = Twist;

        Interaction = Add<InteractionSystem>("Interaction System");
        Interaction.InteractableLayer = 1 << InteractableLayer;
        Interaction.OrbitControls = Orbit;
        Interaction.DragControls = Drag;
        Interaction.InspectorControls = Inspector;
        Interaction.ControlsMainView = new GameObject("ControlsMainView");
        Interaction.ControlsInspectView = new GameObject("ControlsInspectView");
        Interaction.ControlsZoomedView = new GameObject("ControlsZoomedView");
    }

    // The bomb level: four wires stacked from y = 1.5 down, each a Fixable whose OnFix cuts it.
    protected Bomb AddBomb(int seed)
    {
        Random.InitState(seed);
        AddInteractionSystem();
        var bomb = Add<Bomb>("Bomb");
        bomb.TimerText = Add<TextMeshProUGUI>("Timer");
        bomb.InstructionText = Add<TextMeshProUGUI>("Instructions");
        bomb.startButtonText = Add<TextMeshProUGUI>("Start Button Text");
        bomb.startButtonImage = Add<Image>("Start Button");
        bomb.TickSound = Add<AudioSource>("Tick");
        bomb.TickSound.Play();
        bomb.Wires = Enumerable.Range(0, 4).Select(i =>
        {
            var interactable = AddInteractable("Wire " + (i + 1), new Vector3(0, 1.5f - i, 0), InteractableTypeEnum.Fixable, false);
            interactable.transform.localScale = new Vector3(4, 0.5f, 0.5f);
            var wire = interactable.gameObject.AddComponent<Wire>();
            wire.WireRenderer = wire.gameObject.AddComponent<MeshRenderer>();
            wire.WireCollision = wire.GetComponent<Collider>();
            wire.BombRef = bomb;
            interactable.OnFix.AddListener(wire.CutWire);
            return wire;
        }).ToArray();
        return bomb;
    }
}
