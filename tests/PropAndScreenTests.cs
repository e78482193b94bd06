/*
 * Covers the components outside the interaction loop: throw pillow floor detection, impact sounds,
 * tweened panels, and scene flow with one persistent music object. Triggers and collisions are
 * delivered directly with SendMessage rather than through physics, so each test decides exactly
 * which contact happens and in what order. Tweens use the Linear curve, so their midpoints can be
 * checked with InRange before the end position is checked.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PropAndScreenTests : SceneTest
{
    [Fact]
    public void A_throw_pillow_is_fixed_only_while_it_lies_on_the_floor()
    {
        var pillow = AddInteractable("Pillow", Vector3.zero);
        pillow.gameObject.AddComponent<ThrowPillowDetector>();
        var floor = Add<Collider>("Floor");
        floor.gameObject.tag = "Floor";
        var rug = Add<Collider>("Rug");
        Frames();

        // The untagged rug neither fixes nor unfixes the pillow; only entering and leaving the
        // Floor-tagged collider changes Fixed.
        pillow.gameObject.SendMessage("OnTriggerEnter", rug);
        Assert.False(pillow.Fixed);
        pillow.gameObject.SendMessage("OnTriggerEnter", floor);
        Assert.True(pillow.Fixed);
        pillow.gameObject.SendMessage("OnTriggerExit", rug);
        Assert.True(pillow.Fixed);
        pillow.gameObject.SendMessage("OnTriggerExit", floor);
        Assert.False(pillow.Fixed);
    }

    [Theory]
    [InlineData(5, true)]
    [InlineData(1, false)]
    [InlineData(10, false)]
    public void An_impact_sounds_only_strictly_between_MinForce_and_MaxForce(float impulse, bool sounds)
    {
        var vase = Add<PlaySoundOnCollide>("Vase");
        vase.SoundToPlay = Add<AudioSource>("Clink");
        vase.MinForce = 1;
        vase.MaxForce = 10;
        Frames();

        // The collision carries its impulse along y; 5 lies between the bounds and plays the
        // clink, while 1 and 10, equal to the bounds, stay silent.
        vase.gameObject.SendMessage("OnCollisionEnter", new Collision(new Vector3(0, impulse, 0)));
        Assert.Equal(sounds, vase.SoundToPlay.isPlaying);
    }

    [Fact]
    public void The_instructions_slide_on_at_start_and_toggle_off_and_on_and_any_panel_can_be_tweened()
    {
        var panel = new GameObject("Instructions");
        var rect = panel.AddComponent<RectTransform>();
        // The panel starts off screen at y = 600 and slides on by itself once frames run.
        rect.anchoredPosition = new Vector2(0, 600);
        var instructions = panel.AddComponent<ShowInstructions>();
        instructions.Curve = Linear;
        instructions.OnScreenPosition = new Vector3(0, 100, 0);
        instructions.OffScreenPosition = new Vector3(0, 600, 0);
        instructions.ShowHideText = Add<TextMeshProUGUI>("Show Hide Label");

        Frames(40);
        AssertNear(new Vector3(0, 100, 0), rect.anchoredPosition);
        // The label text is compared exactly, padding included.
        Assert.Equal("^^ Click to Hide ^^", instructions.ShowHideText.text);
        instructions.ToggleVisible();
        Frames(40);
        AssertNear(new Vector3(0, 600, 0), rect.anchoredPosition);
        Assert.Equal("   Click to Show   ", instructions.ShowHideText.text);
        instructions.ToggleVisible();
        Frames(15);
        // Fifteen frames into the slide back on, the panel must be strictly between the two
        // positions, and 40 in all must bring it to rest.
        Assert.InRange(rect.anchoredPosition.y, 101, 599);
        Frames(25);
        AssertNear(new Vector3(0, 100, 0), rect.anchoredPosition);

        var button = new GameObject("Button").AddComponent<RectTransform>();
        // The static TweenToTarget coroutine is run on a separate helper, moving the button to
        // (50, 20) over 0.5 with the same mid and end checks.
        Add<RectTransformTweenHelper>("Tweener").StartCoroutine(
            RectTransformTweenHelper.TweenToTarget(button, new Vector3(50, 20, 0), 0.5f, Linear));
        Frames(15);
        Assert.InRange(button.anchoredPosition.x, 1, 49);
        Frames(25);
        AssertNear(new Vector3(50, 20, 0), button.anchoredPosition);
    }

    [Fact]
    public void Scenes_follow_on_from_the_splash_screen_while_one_music_plays_throughout()
    {
        var music = Add<Music>("Music");
        Add<SplashScreen>("Splash Screen");
        Frames();
        // A click on the splash screen loads build index 1, and the first Music object survives
        // the load.
        Click();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(music != null);

        var laterMusic = Add<Music>("Music");
        var actions = Add<UIActions>("Results Screen");
        Frames();
        // A second Music added in a later scene is destroyed after one frame, leaving only the
        // first.
        Assert.True(laterMusic == null);
        actions.NextScene();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        // NextScene loads the next index and destroys the old scene's objects, and RestartScene
        // reloads the current index, while the first Music is kept throughout.
        Assert.True(actions == null);
        Add<UIActions>("Results Screen").RestartScene();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Same(music, Object.FindObjectOfType<Music>());

        // Escape is expected to request quit within one frame.
        Host.SetKey(KeyCode.Escape, true);
        Frames();
        Assert.True(Host.QuitRequested);
    }
}
