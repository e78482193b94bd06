using UnityEngine;

public class ThrowPillowDetector : MonoBehaviour
{
    public Interactable interactable;
    // Start is called before the first frame update
    void Start()
    {
        interactable = GetComponent<Interactable>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Floor")
        {
            interactable.Fixed = true;
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.tag == "Floor")
        {
            interactable.Fixed = false;
        }
    }
}
