using UnityEngine;

public class PlaySoundOnCollide : MonoBehaviour
{
    public AudioSource SoundToPlay;
    public float MinForce;
    public float MaxForce;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        float impactForce = collision.impulse.magnitude;
        if (impactForce > MinForce && impactForce < MaxForce)
        {
            SoundToPlay.Play();
        }
    }
}
