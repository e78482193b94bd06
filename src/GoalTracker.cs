/*
 * Rates the current level from zero to three by switching on Level to one evaluator per level, and
 * each evaluator inspects the scene at call time through FindObjectsOfType, FindObjectOfType or
 * tag lookups. Most read flags kept on Interactable (ActiveJoint, Fixed, Touched and the GoalNeeds
 * flags), and one reads Bomb.Disarmed, so the rating reflects whatever state those components hold
 * when GetGoalRating is called. Levels without a case rate zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoalTracker : MonoBehaviour
{
    public int LevelNum;
    public LevelEnum Level;
    /// <summary>
    /// Horizontal radius, ignoring height, within which a cushion counts as near a ham in
    /// EvalLevelHam.
    /// </summary>
    public float HorizontalHamCusionDist = 5;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public int GetGoalRating()
    {
        switch(Level)
        {
            case LevelEnum.Cusions:
                return EvalLevelCusions();
            case LevelEnum.ThrowPillows:
                return EvalLevelThrow();
            case LevelEnum.Tears:
                return EvalLevelTears();
            case LevelEnum.Cactus:
                return EvalLevelCactus();
            case LevelEnum.Ham:
                return EvalLevelHam();
            case LevelEnum.Bomb:
                return EvalLevelBomb();
            default:
                return 0;
        }

    }

    /// <summary>
    /// Counts goal objects that need connecting and still hold a joint, then subtracts one and
    /// clamps: 0 or 1 joined rates 0, 2 rates 1, and 4 or more rate 3.
    /// </summary>
    public int EvalLevelCusions()
    {
        var Interactables = FindObjectsOfType<Interactable>();
        var JointCount = 0;
        for (int i = 0; i < Interactables.Length; i++)
        {
            if(Interactables[i].GoalNeedsConnected)
            {
                if(Interactables[i].ActiveJoint != null)
                {
                    JointCount++;
                }
            }
        }

        return Mathf.Clamp(JointCount - 1, 0, 3);
    }

    /// <summary>
    /// Sums each fixed goal object's distance from the world origin. With two or more fixed, a
    /// total above 5 rates 3, so objects at 2 and 4 units (total 6) give 3, while 2 and 2 (total 4)
    /// give 2.
    /// </summary>
    public int EvalLevelThrow()
    {
        var Interactables = FindObjectsOfType<Interactable>();
        var MoveCount = 0;
        var FinalDist = 0f;
        for (int i = 0; i < Interactables.Length; i++)
        {
            if (Interactables[i].GoalNeedsFixed)
            {
                if (Interactables[i].Fixed)
                {
                    FinalDist += Interactables[i].transform.position.magnitude;
                    MoveCount +=1;
                }
            }
        }
        print(FinalDist);

       if (MoveCount == 0)
            return 0;

        if (MoveCount == 1)
            return 1;

        if (FinalDist > 5f)
            return 3;

        return 2;
    }

    /// <summary>
    /// Rates the share of fixed objects among those needing a fix: 4 of 4 gives 3, 3 of 4 (0.75)
    /// gives 2, 1 of 4 (0.25) gives 1, and 0 of 4 gives 0.
    /// </summary>
    public int EvalLevelTears()
    {
        var Interactables = FindObjectsOfType<Interactable>();
        var TearCount = 0;
        var FixCount = 0;
        for (int i = 0; i < Interactables.Length; i++)
        {
            if (Interactables[i].GoalNeedsFixed)
            {
                TearCount++;
                if (Interactables[i].Fixed)
                {
                    FixCount+=1;
                }
            }
        }

        var Fixratio = (float)FixCount / TearCount;

        if (Fixratio == 1)
            return 3;

        if (Fixratio >= .75f)
            return 2;

        if (Fixratio >= .25f)
            return 1;

        return 0;

    }

    public int EvalLevelCactus()
    {
        // Only the single Interactable returned by FindObjectOfType is checked; if it was touched
        // the level rates 0, otherwise 3.
        var Cactus = FindObjectOfType<Interactable>();
        if (Cactus.Touched)
            return 0;

        return 3;
    }

    public int EvalLevelHam()
    {
        // A ham counts as covered when, among cushions within HorizontalHamCusionDist
        // horizontally, at least one is strictly higher and one strictly lower; a cushion at
        // exactly the ham's height counts as neither.
        var Hams = GameObject.FindGameObjectsWithTag("Ham");
        var Cusions = GameObject.FindGameObjectsWithTag("Cusion");

        int HamsCoveredCount = 0;

        //Loop through hams, find radius that contains two cusions, one above, one below
        for(int i = 0; i < Hams.Length; i++)
        {
            var ham = Hams[i];
            var hamPos = ham.transform.position;
            // Zeroing y on both positions makes the distance purely horizontal.
            hamPos.y = 0;
            var CloseCusions = new List<GameObject>();
            //Loop through all cusions to find ones horizontally close
            for (int j = 0; j < Cusions.Length; j++)
            {
                var cusion = Cusions[j];
                var cusionPos = cusion.transform.position;
                cusionPos.y = 0;
                var dist = Vector3.Distance(hamPos, cusionPos);
                print(dist);
                if(dist < HorizontalHamCusionDist)
                {
                    CloseCusions.Add(Cusions[j]);
                    print("closecusion");
                }
            }
            // from this subset of cusions find if one is above, and one is below the ham
            var isAbove = false;
            var isBelow = false;
            for (int j = 0; j < CloseCusions.Count; j++)
            {
                if (CloseCusions[j].transform.position.y > ham.transform.position.y)
                {
                    isAbove = true;
                    print(CloseCusions[j].name + ": cusionabove");
                }

                if (CloseCusions[j].transform.position.y < ham.transform.position.y)
                {
                    isBelow = true;
                    print(CloseCusions[j].name + ": cusionbelow");
                }

               
            }

            if(isBelow && isAbove)
            {
                HamsCoveredCount++;
            }
        }

        // One covered ham rates 2, two rate 3, and any other count, including zero or three, rates
        // 0.
        if (HamsCoveredCount == 1)
            return 2;

        if (HamsCoveredCount == 2)
            return 3;

        return 0;
    }

    public int EvalLevelBomb()
    {
        // Full marks are given only when the bomb's Disarmed flag is set.
        var Bomb = FindObjectOfType<Bomb>();
        if (Bomb.Disarmed)
            return 3;

        return 0;
    }

    public int EvalLevel5()
    {
        return 0;
    }

    public int EvalLevel6()
    {
        return 0;
    }
    
}
