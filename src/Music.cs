using UnityEngine;
using UnityEngine.SceneManagement;

public class Music : MonoBehaviour
{
    public static Music music;
    // Start is called before the first frame update
    void Start()
    {
        if (music != null)
        {
            Destroy(this.gameObject);
            return;
        }

        music = this;
        DontDestroyOnLoad(this.gameObject);
        print("nodestroypls");
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
