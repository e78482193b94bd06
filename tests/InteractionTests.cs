/*
 * Drives the player-facing interaction loop through SceneTest's mouse helpers: hovering, dragging
 * onto snap zones, orbiting the camera, inspecting, zooming and fixing. The constructor builds the
 * camera rig and InteractionSystem, so every test here can use the Drag, Inspector, Twist, Orbit
 * and Interaction fields. Each step moves or presses the mouse, runs frames so the components
 * update, then asserts on state such as InteractionState, joints and the links between objects and
 * zones. Press and Release each run one frame, so a Click spans two frames, and a test that needs
 * movement to finish runs extra frames after it.
 */
using UnityEngine;
using Xunit;

public class InteractionTests : SceneTest
{
    /// <summary>
    /// Runs after the base constructor has reset the host, so the rig is built into an empty world.
    /// </summary>
    public InteractionTests() => AddInteractionSystem();

    [Fact]
    public void A_cushion_dragged_onto_its_zone_is_eased_on_and_snapped_there()
    {
        var cushion = AddInteractable("Cushion", new Vector3(-2, 0, 0));
        cushion.SnapTagName = "Seat";
        var outline = cushion.gameObject.AddComponent<Outline>();
        outline.enabled = false;
        var zone = AddZone("Seat", new Vector3(2, 1, 0));
        // At about 935.3 pixels per unit, x = -2 maps to pixel 960 - 1870.6 = 89.4, over the
        // cushion; hovering alone is expected to turn its outline on.
        MouseOver(cushion.transform.position);
        Frames();
        Assert.True(outline.enabled);

        // The press starts a drag: the cushion is marked touched, the drag joint takes its body,
        // and the matching Seat zone is shown.
        Press(0);
        Frames();
        Assert.True(cushion.Touched);
        Assert.Same(cushion.ObjectRigidbody, Drag.DragJoint.connectedBody);
        Assert.True(zone.GetComponent<MeshRenderer>().enabled);
        // The drag anchor is expected to follow the mouse onto the z = 0 plane.
        MouseOver(new Vector3(0, -1, 0));
        Frames();
        AssertNear(new Vector3(0, -1, 0), Drag.transform.position);

        MouseOver(zone.transform.position);
        // Ten frames give the cushion time to ease onto the zone before it is released.
        Frames(10);
        AssertNear(zone.transform.position, cushion.transform.position);
        // Release swaps the drag for a FixedJoint to the zone's JointTarget, links cushion and
        // zone both ways, plays the pop and hides the zone again.
        Release(0);
        Assert.IsType<FixedJoint>(cushion.ActiveJoint);
        Assert.Same(zone.JointTarget, cushion.ActiveJoint.connectedBody);
        Assert.Same(cushion, zone.SnappedInteractable);
        Assert.True(Drag.PopSound.isPlaying);
        Assert.False(zone.GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void Only_free_zones_with_the_objects_tag_are_shown_and_snappable()
    {
        var cushion = AddInteractable("Cushion", new Vector3(-2, 0, 0));
        cushion.SnapTagName = "Seat";
        var free = AddZone("Seat", new Vector3(2, 1, 0));
        var taken = AddZone("Seat", new Vector3(2, -1, 0));
        var shelf = AddZone("Shelf", new Vector3(0, 2, 0));
        var placed = AddInteractable("Placed Cushion", new Vector3(5, 5, 0));
        placed.SnapTagName = "Seat";
        // Set before the first frame, so this cushion is snapped to the taken zone at Start rather
        // than by dragging.
        placed.SnappedZone = taken;
        Frames();
        // Placed on a zone in the scene, it snaps there at Start.
        AssertNear(taken.transform.position, placed.transform.position);
        Assert.Same(taken.JointTarget, placed.ActiveJoint.connectedBody);
        Assert.Same(placed, taken.SnappedInteractable);

        // Only the free zone with the cushion's tag is shown; the taken zone and the Shelf zone
        // stay hidden, and an object already snapped elsewhere is refused even by the free zone.
        MouseOver(cushion.transform.position);
        Press(0);
        Frames();
        Assert.True(free.GetComponent<MeshRenderer>().enabled);
        Assert.False(taken.GetComponent<MeshRenderer>().enabled);
        Assert.False(shelf.GetComponent<MeshRenderer>().enabled);
        Assert.True(free.CanSnap(cushion));
        Assert.False(taken.CanSnap(cushion));
        Assert.False(shelf.CanSnap(cushion));
        Assert.False(free.CanSnap(placed));
    }

    [Fact]
    public void Unsnapping_or_breaking_the_joint_frees_both_joint_and_zone()
    {
        var first = AddInteractable("First", Vector3.zero);
        var second = AddInteractable("Second", Vector3.zero);
        // Both objects start at the origin and are snapped at Start to separate zones, so one
        // frame joins each.
        first.SnappedZone = AddZone("Seat", new Vector3(2, 0, 0));
        second.SnappedZone = AddZone("Seat", new Vector3(-2, 0, 0));
        var zones = new[] { first.SnappedZone, second.SnappedZone };
        Frames();

        // The two ways of letting go are expected to leave the same state: no FixedJoint, no
        // ActiveJoint, and no link in either direction.
        first.UnSnapObject();
        second.BreakJoint();
        foreach (var (freed, zone) in new[] { (first, zones[0]), (second, zones[1]) })
        {
            // Compared with == rather than Assert.Null because Unity's overloaded equality reports
            // a destroyed object as null.
            Assert.True(freed.ActiveJoint == null);
            Assert.True(freed.GetComponent<FixedJoint>() == null);
            Assert.Null(freed.SnappedZone);
            Assert.Null(zone.SnappedInteractable);
        }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Dragging_a_snapped_object_breaks_its_joint_only_when_disconnectable(bool disconnectable)
    {
        var zone = AddZone("Seat", Vector3.zero);
        var cushion = AddInteractable("Cushion", new Vector3(3, 0, 0));
        cushion.SnappedZone = zone;
        cushion.Disconnectable = disconnectable;
        Frames();

        // The cushion has snapped onto the zone at the origin, so the press lands on it there.
        MouseOver(zone.transform.position);
        Press(0);
        Frames();
        // The drag always takes the body, but the joint and zone link are removed only when
        // Disconnectable is set.
        Assert.Same(cushion.ObjectRigidbody, Drag.DragJoint.connectedBody);
        Assert.Equal(disconnectable, cushion.GetComponent<FixedJoint>() == null);
        Assert.Equal(disconnectable, zone.SnappedInteractable == null);
    }

    [Fact]
    public void Holding_the_right_button_orbits_the_camera_around_its_target()
    {
        Orbit.distance = 10;
        Orbit.xSpeed = 45;
        // The mouse starts at the screen centre, pixel (960, 540), so the move below is exactly
        // 100 pixels.
        MouseOver(Vector3.zero);
        Frames();
        Press(1);
        Frames();
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        // 100 pixels right: 10 on the Mouse X axis, times 45 * 10 * 0.02 degrees.
        Host.SetMousePosition(1060, 540);
        Frames();
        // A 90 degree yaw at distance 10 puts the camera at -10 on x, looking along +x at the
        // target at the origin.
        AssertNear(new Vector3(-10, 0, 0), MainCamera.transform.position);
        AssertNear(new Vector3(0, 90, 0), MainCamera.transform.eulerAngles);

        Release(1);
        // Letting go of the right button returns to Normal and unlocks the cursor.
        Assert.Equal(InteractionSystemStateEnum.Normal, Interaction.InteractionState);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }

    [Fact]
    public void A_double_clicked_object_is_inspected_twisted_taken_apart_and_put_back()
    {
        // TwistSpeed is chosen so that 10 Mouse X units turn the object 30 degrees.
        Twist.TwistSpeed = 3 / Mathf.Deg2Rad;
        var vase = AddInteractable("Vase", Vector3.zero);
        vase.Inspectable = true;
        var lid = AddInteractable("Lid", new Vector3(0, 2, 0));
        // The lid hangs from the vase by a joint until it is grabbed during inspection.
        lid.gameObject.AddComponent<FixedJoint>().connectedBody = vase.GetComponent<Rigidbody>();
        MouseOver(vase.transform.position);
        Frames();

        // Two clicks in consecutive frames count as a double click; the 20 frames after them let
        // the vase reach InspectableLocation at z = -5.
        Click();
        Click();
        Frames(20);
        Assert.Equal(InteractionSystemStateEnum.Inspecting, Interaction.InteractionState);
        AssertNear(Inspector.InspectableLocation.position, vase.transform.position);
        Assert.True(Interaction.ControlsInspectView.activeSelf);

        // 100 pixels right with the left button held: 10 on the Mouse X axis, 30 degrees about up.
        Press(0);
        Host.SetMousePosition(1060, 540);
        Frames();
        Release(0);
        // A turn of -30 degrees about up reads as 330 in eulerAngles.
        Assert.Equal(330, vase.transform.eulerAngles.y, 2);

        MouseOver(lid.transform.position);
        Press(0);
        // The one frame inside Press is enough to free the lid and stop twisting; the state reads
        // InspectingDrag only after a further frame.
        Assert.True(lid.ActiveJoint == null);
        Assert.False(Twist.enabled);
        Frames();
        Assert.Equal(InteractionSystemStateEnum.InspectingDrag, Interaction.InteractionState);
        Assert.Same(lid.ObjectRigidbody, Drag.DragJoint.connectedBody);
        Release(0);
        Frames();
        // Twisting resumes once the lid is let go.
        Assert.True(Twist.enabled);

        // A right click ends inspection and, after 20 frames, the vase is back at the origin with
        // its body and collider active again.
        Click(1);
        Frames(20);
        Assert.Equal(InteractionSystemStateEnum.Normal, Interaction.InteractionState);
        AssertNear(Vector3.zero, vase.transform.position);
        Assert.False(vase.ObjectRigidbody.isKinematic);
        Assert.True(vase.ObjectCollider.enabled);
    }

    [Fact]
    public void A_snapped_object_stays_in_view_and_goes_back_to_its_zone_even_when_another_is_inspected_at_once()
    {
        // Built without a body at y = 1, the vase snaps onto the shelf zone at the origin at
        // Start, which is where the mouse then points.
        var vase = AddInteractable("Vase", new Vector3(0, 1, 0), withBody: false);
        vase.Inspectable = true;
        var shelf = AddZone("Vase", Vector3.zero);
        vase.SnappedZone = shelf;
        var cup = AddInteractable("Cup", new Vector3(3, 0, 0));
        cup.Inspectable = true;
        MouseOver(Vector3.zero);
        Frames();

        Click();
        Click();
        Frames(20);
        AssertNear(Inspector.InspectableLocation.position, vase.transform.position);
        Assert.Null(shelf.SnappedInteractable);

        // The cup is double-clicked while the vase is still on its way back.
        Click(1);
        MouseOver(cup.transform.position);
        Click();
        Click();
        Frames(20);
        AssertNear(Vector3.zero, vase.transform.position);
        Assert.Same(vase, shelf.SnappedInteractable);
        AssertNear(Inspector.InspectableLocation.position, cup.transform.position);
        Assert.True(cup.ObjectRigidbody.isKinematic);
        Assert.Null(cup.SnappedZone);
    }

    [Theory]
    [InlineData(false, 10)]
    [InlineData(true, 0)]
    public void A_slow_second_click_or_a_jointed_object_drags_instead_of_inspecting(bool jointed, int framesBetween)
    {
        // Ten frames between clicks is too slow for a double click, and a jointed vase drags even
        // with clicks in consecutive frames; both cases must end in Dragging.
        var vase = AddInteractable("Vase", Vector3.zero);
        vase.Inspectable = true;
        if (jointed)
            vase.gameObject.AddComponent<FixedJoint>();
        MouseOver(vase.transform.position);
        Frames();

        Click();
        Frames(framesBetween);
        Press(0);
        Assert.Equal(InteractionSystemStateEnum.Dragging, Interaction.InteractionState);
    }

    [Fact]
    public void Clicking_a_zoomable_object_zooms_the_camera_in_until_a_right_click()
    {
        // A zoomable object with no body: one click moves the camera to the close-up point at z =
        // -3 and fires OnZoom, and a right click fires OnUnZoom and returns it to (0, 0, -10).
        var fuseBox = AddInteractable("Fuse Box", Vector3.zero, InteractableTypeEnum.CameraZoomToAble, false);
        fuseBox.InspectionCameraLocation = new GameObject("Close Up").transform;
        fuseBox.InspectionCameraLocation.position = new Vector3(0, 0, -3);
        bool zoomed = false, unzoomed = false;
        fuseBox.OnZoom.AddListener(() => zoomed = true);
        fuseBox.OnUnZoom.AddListener(() => unzoomed = true);
        MouseOver(Vector3.zero);
        Frames();

        Click();
        Frames(20);
        Assert.True(zoomed);
        Assert.True(Interaction.ControlsZoomedView.activeSelf);
        AssertNear(new Vector3(0, 0, -3), MainCamera.transform.position);

        Click(1);
        Frames(20);
        Assert.True(unzoomed);
        Assert.Equal(InteractionSystemStateEnum.Normal, Interaction.InteractionState);
        AssertNear(new Vector3(0, 0, -10), MainCamera.transform.position);
    }

    [Fact]
    public void Clicking_a_rip_or_holding_down_a_spring_fixes_it()
    {
        var rip = AddRip(new Vector3(-2, 0, 0));
        var spring = AddInteractable("Spring", new Vector3(2, 0, 0), InteractableTypeEnum.Fixable, false);
        spring.gameObject.AddComponent<SpringFixable>().HoldTime = 0.5f;
        Frames();

        // A single click fixes the rip, detaches it from the cushion, gives it a body and plays
        // its pop.
        MouseOver(rip.transform.position);
        Click();
        Assert.True(rip.Fixed);
        Assert.True(rip.transform.parent == null);
        Assert.NotNull(rip.GetComponent<Rigidbody>());
        Assert.True(rip.GetComponent<RipFixable>().popSound.isPlaying);

        MouseOver(spring.transform.position);
        // Held for 40 frames the spring is expected to pass its 0.5 HoldTime, fix and flatten to
        // zero height.
        Press(0);
        Frames(40);
        Assert.True(spring.Fixed);
        Assert.Equal(0, spring.transform.localScale.y, 3);
    }

    [Fact]
    public void A_spring_let_go_early_springs_back_unfixed_and_a_rip_pops_once()
    {
        var spring = AddInteractable("Spring", new Vector3(2, 0, 0), InteractableTypeEnum.Fixable, false);
        spring.gameObject.AddComponent<SpringFixable>().HoldTime = 0.5f;
        var rip = AddRip(new Vector3(-2, 0, 0));
        Frames();

        MouseOver(spring.transform.position);
        Press(0);
        // Let go after 10 frames, the spring is partly squashed, then springs back to full scale
        // without being fixed.
        Frames(10);
        Assert.True(spring.transform.localScale.y < 1);
        Release(0);
        Frames(40);
        Assert.False(spring.Fixed);
        AssertNear(Vector3.one, spring.transform.localScale);

        MouseOver(rip.transform.position);
        Click();
        // The pop is stopped by hand so that the second click shows whether an already fixed rip
        // pops again; it must not.
        var pop = rip.GetComponent<RipFixable>().popSound;
        pop.Stop();
        Click();
        Assert.False(pop.isPlaying);
    }

    // A rip in a cushion's cover: it hangs on the cushion until fixed.
    static Interactable AddRip(Vector3 position)
    {
        var rip = AddInteractable("Rip", position, InteractableTypeEnum.Fixable, false);
        rip.transform.parent = new GameObject("Cushion").transform;
        rip.gameObject.AddComponent<RipFixable>().popSound = Add<AudioSource>("Pop");
        return rip;
    }
}
