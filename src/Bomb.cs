/*
 * Runs a bomb-defusal round. Start launches a one-second countdown coroutine and colours the
 * wires, StartDisarm switches between showing the rules and judging the cuts, and BombExplode ends
 * the round by freeing jointed objects and blasting every rigidbody. The countdown and StartDisarm
 * share _minutes and _seconds, so resetting them mid-round changes what the running coroutine
 * counts down from. Wires report cuts through CutCorrect, which raises NumCorrectWiresCut for the
 * final comparison against CorrectWireCutCount, and Disarmed stops the countdown without an
 * explosion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using NaughtyAttributes;

public class Bomb : MonoBehaviour
{
    public TextMeshProUGUI TimerText;
    public Button DisarmButton;
    public TextMeshProUGUI InstructionText;
    public AudioSource TickSound;
    /// <summary>
    /// Countdown state that TickDown decrements and StartDisarm overwrites with 0:20.
    /// </summary>
    public int _minutes = 10;
    public int _seconds;
    public bool Disarmed;
    public bool Disarming;
    public Wire[] Wires;
    public string[] ScenarioInstructionStrings;
    public int CorrectWireCutCount = 1;
    public int NumCorrectWiresCut;
    public int randomWire;
    public float ExplosionForce = 500;
    public TextMeshProUGUI startButtonText;
    public Image startButtonImage;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(TickDown());
        InitializeScenario();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitializeScenario()
    {
        var randomIndex = Random.Range(0, 3);
        // Kept in a field because the all-red rule text in StartDisarm shows it as a 1-based
        // number, so index 2 is shown as "wire number 3".
        randomWire = Random.Range(0, Wires.Length);
        print(randomIndex);

        //red scenario, pick between red
        if(randomIndex == 0)
        {
            // All-red case: every wire is red and only the one at randomWire is passed true.
            for (int i = 0; i < Wires.Length;i++)
            {
                if(i == randomWire)
                {
                    Wires[i].Initialize(Color.red, true);
                }
                else
                {
                    Wires[i].Initialize(Color.red, false);
                }
            
            }
        }
        else if(randomIndex == 1)
        {
            var isBlue = false;
            // One green wire is passed true, and each other wire is red or blue with equal odds.
            var randomGreenWire = Random.Range(0, Wires.Length);
            for (int i = 0; i < Wires.Length; i++)
            {
                if(i == randomGreenWire)
                {
                    Wires[i].Initialize(Color.green, true);
                    continue;
                }

                if(Random.Range(0,2) == 0)
                {
                    Wires[i].Initialize(Color.red, false);
                }
                else
                {
                    Wires[i].Initialize(Color.blue, false);
                    isBlue = true;
                }
            }
            // If the coin flips gave no blue, a wire other than the green one is recoloured blue,
            // so the blue condition shown to the player always holds.
            if(!isBlue)
            {
                var randomExtraWire = randomGreenWire;
                while(randomExtraWire == randomGreenWire)
                {
                    randomExtraWire = Random.Range(0, Wires.Length);
                }
                   Wires[randomExtraWire].Initialize(Color.blue, false);
            }
        }
        else if(randomIndex == 2)
        {
            // The exclusive upper bound leaves out the last index, so the wire after the green one
            // always exists; with 4 wires, greenWireIndex 1 makes wire 1 green, wire 2 red and
            // passed true, and wires 0 and 3 red.
            var greenWireIndex = Random.Range(0, Wires.Length - 1);
            for(int i = 0; i < Wires.Length; i++)
            {
                var active = false;
                if (i == greenWireIndex + 1)
                    active = true;
                if (i == greenWireIndex)
                {
                    Wires[i].Initialize(Color.green, false);
                    continue;
                }
                else
                {
                    Wires[i].Initialize(Color.red, active);
                    continue;
                }
            }
        }
    }
    

    public void StartDisarm()
    {
        // The first call opens the round and the next call ends it.
        if(!Disarming)
        {
            
            InstructionText.text = "Click Start to start \n\n";
            InstructionText.text += "If all wires are red, cut wire number " + (randomWire + 1) +  "\n\n";
            InstructionText.text += "If some wires are blue, cut the green wire \n\n";
            InstructionText.text += "Otherwise, cut the wire directly below the green wire \n\n";
            InstructionText.text += "Click Disarm when done";

            startButtonImage.color = Color.green;
            startButtonText.text = "Disarm";

           
            for (int i = 0; i < Wires.Length; i++)
            {
                Wires[i].ActivateWire(true);
            }

            // Resets the shared countdown to 0:20 for the disarm attempt.
            _seconds = 20;
            _minutes = 0;
            InstructionText.gameObject.SetActive(true);
            Disarming = true;
        }
        else
        {
            Disarming = false;
            for (int i = 0; i < Wires.Length; i++)
            {
                Wires[i].ActivateWire(false);
            }

            // Requires exactly CorrectWireCutCount correct cuts, and cuts reported to CutIncorrect
            // leave the count unchanged.
            if (CorrectWireCutCount == NumCorrectWiresCut)
            {
                InstructionText.text = "You did it!";
                Disarmed = true;
                TickSound.Stop();
                
            }
            else
            {
                BombExplode();
            }
        }
    }

    public IEnumerator TickDown()
    {
        // Runs while time is above 0:00 and the bomb is not disarmed; for example 1:00 decrements
        // to 1:-1, which wraps to 0:59.
        while((_minutes > 0 || (_minutes == 0 && _seconds > 0)) && !Disarmed)
        {
            _seconds--;
            if(_seconds < 0)
            {
                _minutes--;
                _seconds = 59;
            }

            TimerText.text = "0" + _minutes + ":" + _seconds.ToString("00");

            yield return new WaitForSeconds(1);
        }

        // Reaching here with Disarmed false means the timer hit 0:00.
        if(!Disarmed)
        {
            BombExplode();
        }
    }

    [Button("Explode")]
    public void BombExplode()
    {
        InstructionText.text = "NOOOOOO";
        Disarming = false;
        // The countdown ends here, so reaching 0:00 later can't blast the bodies a second time.
        StopAllCoroutines();

        for (int i = 0; i < Wires.Length; i++)
        {
            Wires[i].ActivateWire(false);
        }

        // Joints are destroyed first, so bodies held by FixedJoints fly apart instead of staying
        // attached.
        var joints = FindObjectsOfType<FixedJoint>();
        for (int i = 0; i < joints.Length; i++)
        {
            Destroy(joints[i]);
        }
        var objectBodies = FindObjectsOfType<Rigidbody>();
        foreach (var item in objectBodies)
        {
            // The explosion is centred on the world origin with radius 10, and bodies outside that
            // radius get no force.
            item.AddExplosionForce(ExplosionForce, Vector3.zero, 10);
        }
    }

    public void CutCorrect()
    {
        print("yeah!");
        NumCorrectWiresCut++;
    }

    public void CutIncorrect()
    {
        print("AHHHH");
    }
}
