// Host hooks for the plain Unity stand-in, which Unity itself doesn't have: what the engine's player loop,
// the player's mouse and keyboard, and the physics engine's messages do around the game's scripts.
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        // One frame: Start for scripts not yet started, Update, due coroutines, then LateUpdate, on
        // enabled scripts of active objects.
        public static void RunFrame(float deltaTime = 1f / 60)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            Input.NextFrame();
            MonoBehaviour.all.RemoveAll(b => b.destroyed);
            var scripts = MonoBehaviour.all.ToList();
            bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeSelf;
            foreach (var script in scripts.Where(b => Runs(b) && !b.started))
            {
                script.started = true;
                script.Send("Start");
            }
            foreach (var script in scripts.Where(b => Runs(b) && b.started))
                script.Send("Update");
            foreach (var coroutine in Coroutine.running.ToList().Where(c => !c.Ended && c.Due))
                coroutine.Step();
            Coroutine.running.RemoveAll(c => c.Ended);
            foreach (var script in scripts.Where(b => Runs(b) && b.started))
                script.Send("LateUpdate");
        }

        public static void SetMousePosition(float x, float y) => Input.position = new Vector3(x, y, 0);

        public static void SetMouseButton(int button, bool held) => SetHeld(button, held);

        public static void SetKey(KeyCode key, bool held) => SetHeld(key, held);

        static void SetHeld(object input, bool held)
        {
            if (held)
                Input.held.Add(input);
            else
                Input.held.Remove(input);
        }

        public static bool QuitRequested => Application.quitRequested;

        // Ends the play session: every object goes, kept ones too, and all input is let go.
        public static void Reset()
        {
            foreach (var gameObject in GameObject.all.ToList())
                Object.Destroy(gameObject);
            Coroutine.running.Clear();
            Input.held.Clear();
            Input.heldThisFrame.Clear();
            Input.heldLastFrame.Clear();
            Application.quitRequested = false;
            SceneManager.activeIndex = 0;
        }
    }

    // A collision as the physics engine reports it to OnCollisionEnter, with the impulse that the host gives.
    public class Collision
    {
        public Vector3 impulse { get; }

        public Collision(Vector3 impulse) => this.impulse = impulse;
    }
}
