/*
 * On the first fix, detaches the object from its parent, marks it Fixed, adds a Rigidbody so it
 * falls under physics and plays the pop sound. Later fixes do nothing once Fixed is set; the
 * listener is registered on OnFix in Start.
 */
using UnityEngine;

public class RipFixable : MonoBehaviour
{
    public Interactable interactable;
    public AudioSource popSound;
    void Start()
    {
        interactable = GetComponent<Interactable>();
        interactable.OnFix.AddListener(Fix);
    }

    private void Fix()
    {
        if (!interactable.Fixed)
        {
            transform.parent = null;
            interactable.Fixed = true;
            gameObject.AddComponent<Rigidbody>();
            popSound.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
