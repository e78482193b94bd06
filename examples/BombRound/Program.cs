// Plays the host's part for the bomb level: builds what the bomb scene holds from the game's own classes,
// runs frames of 1/60 s and moves the mouse. Usage: BombRound [wire to cut, 1 to 4] [seed]
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

var wireToCut = args.Length > 0 ? int.Parse(args[0]) : 0;
UnityEngine.Random.InitState(args.Length > 1 ? int.Parse(args[1]) : 7);
const int interactableLayer = 6;

T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

void Frames(int count)
{
    for (var i = 0; i < count; i++)
        Host.RunFrame();
}

var camera = Add<Camera>("Main Camera");
camera.gameObject.tag = "MainCamera";
camera.transform.position = new Vector3(0, 0, -10);

var bomb = Add<Bomb>("Bomb");
bomb.TimerText = Add<TextMeshProUGUI>("Timer");
bomb.InstructionText = Add<TextMeshProUGUI>("Instructions");
bomb.startButtonText = Add<TextMeshProUGUI>("Start Button Text");
bomb.startButtonImage = Add<Image>("Start Button");
bomb.TickSound = Add<AudioSource>("Tick");
bomb.TickSound.Play();
bomb.Wires = new Wire[4];
for (var i = 0; i < bomb.Wires.Length; i++)
{
    // The wire prefab: its collider on the interactable layer, and a Fixable whose OnFix cuts the wire.
    var wire = Add<Wire>("Wire " + (i + 1));
    wire.gameObject.layer = interactableLayer;
    wire.transform.position = new Vector3(0, 1.5f - i, 0);
    wire.transform.localScale = new Vector3(4, 0.5f, 0.5f);
    wire.WireRenderer = wire.gameObject.AddComponent<MeshRenderer>();
    wire.WireCollision = wire.gameObject.AddComponent<Collider>();
    wire.BombRef = bomb;
    var interactable = wire.gameObject.AddComponent<Interactable>();
    interactable.InteractableType = InteractableTypeEnum.Fixable;
    interactable.OnFix.AddListener(wire.CutWire);
    bomb.Wires[i] = wire;
}

foreach (var view in new[] { "ControlsMainView", "ControlsInspectView", "ControlsZoomedView" })
    new GameObject(view);
Add<InteractionSystem>("Interaction System").InteractableLayer = 1 << interactableLayer;
Add<GoalTracker>("Goal Tracker").Level = LevelEnum.Bomb;

Frames(1);
foreach (var wire in bomb.Wires)
{
    var colour = wire.WireRenderer.material.color;
    Console.WriteLine(wire.name + ": " + (colour.r == 1 ? "red" : colour.g == 1 ? "green" : "blue"));
}

bomb.StartDisarm();
Console.WriteLine(bomb.InstructionText.text);
Frames(150); // reading the rules
if (wireToCut > 0)
{
    // The camera looks along z from 10 in front of the wires, so a unit there spans this many pixels.
    var pixelsPerUnit = 540 / (10 * MathF.Tan(MathF.PI / 6));
    var target = bomb.Wires[wireToCut - 1].transform.position;
    Host.SetMousePosition(960 + target.x * pixelsPerUnit, 540 + target.y * pixelsPerUnit);
    Frames(1);
    Host.SetMouseButton(0, true);
    Frames(3);
    Host.SetMouseButton(0, false);
    Frames(1);
}
bomb.StartDisarm();
Console.WriteLine("Timer: " + bomb.TimerText.text);
Console.WriteLine(bomb.InstructionText.text);

// The results screen.
var satisfaction = Add<TextMeshProUGUI>("Satisfaction");
satisfaction.gameObject.AddComponent<SatisfactionLevel>().SatisfiedStrings = new[]
{
    "The house is rubble. Nobody is satisfied.",
    "Scorched, but standing.",
    "A close call, and the house is fine.",
    "Not a scratch on the house. Perfectly satisfied!",
};
Frames(1);
Console.WriteLine(satisfaction.text);
