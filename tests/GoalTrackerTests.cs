/*
 * Checks that GoalTracker rates each level from 0 to 3 by what its scene holds, and that
 * SatisfactionLevel shows the string at that rating. Each test builds a level with one of the
 * static builders below, then Rating adds a tracker for that level, runs one frame and reads
 * GetGoalRating. The builders set the same Interactable flags and tags a level scene would set, so
 * the expected ratings follow from the counts and positions chosen here. The base constructor
 * resets the host before each test, but a test that builds two levels must call Host.Reset itself
 * between them.
 */
using TMPro;
using UnityEngine;
using Xunit;

public class GoalTrackerTests : SceneTest
{
    [Theory]
    [InlineData(LevelEnum.Cusions, 3)]
    [InlineData(LevelEnum.ThrowPillows, 1)]
    [InlineData(LevelEnum.Tears, 2)]
    [InlineData(LevelEnum.Cactus, 3)]
    [InlineData(LevelEnum.Ham, 2)]
    [InlineData(LevelEnum.Bomb, 0)]
    public void The_results_screen_shows_the_levels_rating(LevelEnum level, int rating)
    {
        // Each case builds a scene whose expected rating is the InlineData value; for example,
        // four of five cushions joined is expected to rate 3, in line with the cushions test
        // below.
        switch (level)
        {
            case LevelEnum.Cusions: Cushions(joined: 4); break;
            case LevelEnum.ThrowPillows: ThrowPillows(2); break;
            case LevelEnum.Tears: Tears(mended: 3); break;
            case LevelEnum.Cactus: Cactus(touched: false); break;
            case LevelEnum.Ham: Hams(covered: 1); break;
            // An untouched bomb that is not disarmed is expected to rate 0.
            case LevelEnum.Bomb: AddBomb(seed: 1); break;
        }
        Add<GoalTracker>("Goal Tracker").Level = level;
        var text = Add<TextMeshProUGUI>("Satisfaction");
        var satisfaction = text.gameObject.AddComponent<SatisfactionLevel>();
        satisfaction.SatisfiedStrings = new[] { "Furious", "Grumpy", "Content", "Delighted" };
        // One frame lets the tracker and SatisfactionLevel run before the label is read, and the
        // label must then equal SatisfiedStrings[rating], so the four strings are indexed by
        // rating.
        Frames();
        Assert.Equal(satisfaction.SatisfiedStrings[rating], text.text);
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(1, 0)]
    [InlineData(2, 1)]
    public void Cushions_rate_one_less_than_the_goal_cushions_joined(int joined, int rating)
    {
        // The data give 0 for zero or one joined, 1 for two, and 3 for four in the first test: the
        // rating is one less than the joined count, never below 0.
        Cushions(joined);
        Assert.Equal(rating, Rating(LevelEnum.Cusions));
    }

    [Theory]
    [InlineData(new float[0], 0)]
    [InlineData(new[] { 2f, 2f }, 2)]
    [InlineData(new[] { 2f, 4f }, 3)]
    public void Throw_pillows_rate_by_how_many_lie_on_the_floor_and_how_far_out(float[] distances, int rating)
    {
        // With no distances only the couch pillow exists and is unfixed, giving 0; two pillows at
        // 2 give 2, and moving one out to 4 raises the same count to 3.
        ThrowPillows(distances);
        Assert.Equal(rating, Rating(LevelEnum.ThrowPillows));
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(1, 1)]
    [InlineData(4, 3)]
    public void Tears_rate_by_the_share_mended(int mended, int rating)
    {
        // Of the four tears, none mended gives 0, one gives 1 and all four give 3.
        Tears(mended);
        Assert.Equal(rating, Rating(LevelEnum.Tears));
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(2, 3)]
    public void Hams_count_only_with_a_cushion_above_and_one_below_nearby(int covered, int rating)
    {
        Hams(covered);
        Assert.Equal(rating, Rating(LevelEnum.Ham));
    }

    [Fact]
    public void A_touched_cactus_rates_0_and_a_disarmed_bomb_3()
    {
        Cactus(touched: true);
        Assert.Equal(0, Rating(LevelEnum.Cactus));

        // Clears the cactus scene, so the tracker that Rating adds sees only the bomb level.
        Host.Reset();
        AddBomb(seed: 1).Disarmed = true;
        Assert.Equal(3, Rating(LevelEnum.Bomb));
    }

    static int Rating(LevelEnum level)
    {
        // A new tracker is added on each call, and its Level is set before the frame so it rates
        // the right level.
        var tracker = Add<GoalTracker>("Goal Tracker");
        tracker.Level = level;
        Frames();
        return tracker.GetGoalRating();
    }

    // Five goal cushions, some held by a joint as the scene places them, and a jointed lamp that is no goal.
    static void Cushions(int joined)
    {
        for (var i = 0; i < 5; i++)
        {
            var cushion = AddInteractable("Cushion", new Vector3(i, 0, 0));
            cushion.GoalNeedsConnected = true;
            if (i < joined)
                cushion.gameObject.AddComponent<FixedJoint>();
        }
        // The lamp's joint sits on an object whose GoalNeedsConnected is left unset.
        AddInteractable("Lamp", new Vector3(0, 3, 0)).gameObject.AddComponent<FixedJoint>();
    }

    // Pillows on the floor at the given distances from the origin, and one far away still on the couch.
    static void ThrowPillows(params float[] distances)
    {
        // Set as a goal but never Fixed, so it only adds to the pillows that must be fixed.
        AddInteractable("Pillow on the couch", new Vector3(20, 0, 0)).GoalNeedsFixed = true;
        foreach (var distance in distances)
        {
            var pillow = AddInteractable("Pillow", new Vector3(distance, 0, 0));
            pillow.GoalNeedsFixed = true;
            pillow.Fixed = true;
        }
    }

    static void Tears(int mended)
    {
        for (var i = 0; i < 4; i++)
        {
            var tear = AddInteractable("Tear", new Vector3(i, 0, 0), InteractableTypeEnum.Fixable);
            tear.GoalNeedsFixed = true;
            // The first mended tears are fixed; for mended = 1 only the tear at x = 0 is.
            tear.Fixed = i < mended;
        }
    }

    static void Cactus(bool touched) => AddInteractable("Cactus", Vector3.zero).Touched = touched;

    // Two hams 10 apart at height 1, each with a cushion above; the covered ones have one below, the
    // others one at the ham's own height.
    static void Hams(int covered)
    {
        for (var i = 0; i < 2; i++)
        {
            Tagged("Ham", new Vector3(10 * i, 1, 0));
            Tagged("Cusion", new Vector3(10 * i + 1, 2, 0));
            Tagged("Cusion", new Vector3(10 * i, i < covered ? 0 : 1, 1));
        }
    }

    static void Tagged(string tag, Vector3 position)
    {
        var gameObject = new GameObject(tag);
        // The tag matches the name, so tag and name read the same in the hierarchy.
        gameObject.tag = tag;
        gameObject.transform.position = position;
    }
}
