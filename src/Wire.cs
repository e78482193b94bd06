using UnityEngine;

// Simple wire class added to wires prefab that allow it to be initialized and cut when the player clicks it
public class Wire : MonoBehaviour
{
    public MeshRenderer WireRenderer;
    public Collider WireCollision;

    public bool CorrectWire;

    public Bomb BombRef;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    // Initialize the wire with a color and if its the correct wire or not
    public void Initialize(Color col, bool correct)
    {
        WireRenderer.material.color = col;
        CorrectWire = correct;
    }

    // Set the wire collision on or off
    public void ActivateWire(bool val = true)
    {
        WireCollision.enabled = val;
    }

    /// To be called when the wire is clicked/cut, tells the bomb if its the correct wire or not and then deactivates itself
    public void CutWire()
    {
        if (CorrectWire)
        {
            BombRef.CutCorrect();
        }
        else
        {
            BombRef.CutIncorrect();
        }

        this.gameObject.SetActive(false);
    }
}
