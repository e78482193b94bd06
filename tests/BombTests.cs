/*
 * Drives the bomb round through SceneTest's helpers and Host frames of 1/60 s and checks its
 * outcomes. A right cut counts and freezes the timer, while a wrong cut, a run-out countdown or
 * the Explode button blows the bomb apart. It also checks that the countdown borrows a minute and
 * that seeded rounds cover all three wire rules. The scenario test calls Host.Reset before each
 * seed, which destroys every object and clears coroutines and input.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using NaughtyAttributes;
using UnityEngine;
using Xunit;

public class BombTests : SceneTest
{
    [Fact]
    public void A_round_is_won_by_cutting_the_right_wire()
    {
        var bomb = AddBomb(seed: 1);
        Frames();
        Assert.Equal("09:59", bomb.TimerText.text);

        bomb.StartDisarm();
        Assert.Contains("cut the green wire", bomb.InstructionText.text);
        Assert.Equal("Disarm", bomb.startButtonText.text);
        Frames(70);
        Assert.Equal("00:19", bomb.TimerText.text);

        Cut(bomb.Wires.Single(w => w.CorrectWire));
        Assert.Equal(1, bomb.NumCorrectWiresCut);
        // Calling StartDisarm again after the cut reports the outcome in InstructionText.
        bomb.StartDisarm();
        Assert.Equal("You did it!", bomb.InstructionText.text);
        Assert.True(bomb.Disarmed);
        Assert.False(bomb.TickSound.isPlaying);
        // Two more seconds of frames leave the timer at 00:19, so a disarmed bomb stops counting
        // down.
        Frames(120);
        Assert.Equal("00:19", bomb.TimerText.text);
    }

    [Fact]
    public void A_wrong_cut_leaves_the_count_and_disarming_then_blows_the_bomb_apart()
    {
        var bomb = AddBomb(seed: 1);
        bomb.ExplosionForce = 1000;
        var held = AddInteractable("Cushion", new Vector3(3, 4, 0));
        held.gameObject.AddComponent<FixedJoint>();
        var far = Add<Rigidbody>("Far Lamp");
        far.transform.position = new Vector3(0, 11, 0);
        Frames();

        bomb.StartDisarm();
        Cut(bomb.Wires.First(w => !w.CorrectWire));
        Assert.Equal(0, bomb.NumCorrectWiresCut);
        bomb.StartDisarm();

        Assert.Equal("NOOOOOO", bomb.InstructionText.text);
        Assert.All(bomb.Wires, w => Assert.False(w.WireCollision.enabled));
        Assert.True(held.ActiveJoint == null);
        // 5 from the origin, so half of ExplosionForce, along (3, 4) / 5.
        AssertNear(new Vector3(300, 400, 0), held.ObjectRigidbody.velocity);
        // Under the linear falloff of Rigidbody.AddExplosionForce, half force at 5 means a radius
        // of 10, so the lamp 11 from the origin gets nothing.
        AssertNear(Vector3.zero, far.velocity);
    }

    [Fact]
    public void The_countdown_reaching_zero_or_the_Explode_button_explodes_the_bomb()
    {
        var bomb = AddBomb(seed: 1);
        Frames();
        bomb.StartDisarm();
        Frames(22 * 60);
        Assert.Equal("00:00", bomb.TimerText.text);
        Assert.Equal("NOOOOOO", bomb.InstructionText.text);
        Assert.All(bomb.Wires, w => Assert.False(w.WireCollision.enabled));

        // Clearing the text first shows that the Explode button sets NOOOOOO itself, not that it
        // was left over from the countdown.
        bomb.InstructionText.text = "";
        // Single fails unless exactly one public method carries a Button attribute labelled
        // Explode.
        typeof(Bomb).GetMethods().Single(m => m.GetCustomAttribute<ButtonAttribute>()?.Text == "Explode").Invoke(bomb, null);
        Assert.Equal("NOOOOOO", bomb.InstructionText.text);
    }

    [Fact]
    public void The_countdown_wraps_a_minute()
    {
        var bomb = AddBomb(seed: 1);
        // One minute and no seconds become 00:59 after a single frame, so a tick at zero seconds
        // borrows from the minutes.
        bomb._minutes = 1;
        bomb._seconds = 0;
        Frames();
        Assert.Equal("00:59", bomb.TimerText.text);
    }

    [Fact]
    public void Rounds_come_in_all_three_scenarios_each_with_the_one_wire_that_its_rule_names()
    {
        var scenarios = new HashSet<string>();
        for (var seed = 0; seed < 30; seed++)
        {
            Host.Reset();
            var bomb = AddBomb(seed);
            Frames();
            bomb.StartDisarm();
            var colours = bomb.Wires.Select(w => w.WireRenderer.material.color).ToList();
            var green = colours.IndexOf(Color.green);
            int expected;
            if (colours.All(c => c.Equals(Color.red)))
            {
                scenarios.Add("all red");
                expected = int.Parse(Regex.Match(bomb.InstructionText.text, @"cut wire number (\d)").Groups[1].Value) - 1;
            }
            else
            {
                Assert.Single(colours, Color.green);
                var someBlue = colours.Contains(Color.blue);
                scenarios.Add(someBlue ? "some blue" : "below the green");
                // For example red, green, red, red with no blue expects index 2, the wire under
                // the green.
                expected = someBlue ? green : green + 1;
            }
            // Comparing with a one-element list also fails if a second wire is marked correct.
            Assert.Equal(new[] { expected }, Enumerable.Range(0, 4).Where(i => bomb.Wires[i].CorrectWire));
        }
        Assert.Equal(3, scenarios.Count);
    }

    static void Cut(Wire wire)
    {
        MouseOver(wire.transform.position);
        Click();
    }
}
