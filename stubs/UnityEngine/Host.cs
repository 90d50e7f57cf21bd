// A stand-in for Unity's player loop, for the player in stubs/Player and the tests: it starts the
// game, runs frames, empties the scene and sets the input of the next frame.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public float until;
            public bool endOfFrame;
            public int frame;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static int frame;

        /// <summary>
        /// Runs the static methods marked [RuntimeInitializeOnLoadMethod].
        /// </summary>
        public static void Load(Assembly assembly)
        {
            foreach(var m in assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            {
                if(m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null)
                {
                    m.Invoke(null, null);
                }
            }
        }

        public static void Clear()
        {
            foreach(var g in objects.ToList())
            {
                Object.Destroy(g);
            }
            coroutines.Clear();
        }

        public static void Press(KeyCode key)
        {
            Input.pressed.Add(key);
            Input.held.Add(key);
        }

        public static void Click(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.clicked = true;
        }

        /// <summary>
        /// The key goes down on the first frame and stays held for the given seconds.
        /// </summary>
        public static void Hold(KeyCode key, float seconds)
        {
            Press(key);
            for(float t = 0; t < seconds; t += Time.deltaTime)
            {
                Input.held.Add(key);
                Frame();
            }
        }

        public static void Run(float seconds)
        {
            for(float t = 0; t < seconds; t += Time.deltaTime)
            {
                Frame();
            }
        }

        /// <summary>
        /// One frame: Start, Update, coroutines, visibility, end of frame coroutines.
        /// </summary>
        public static void Frame()
        {
            frame++;
            Time.time += Time.deltaTime;
            var scripts = Object.FindObjectsOfType<MonoBehaviour>();
            foreach(var s in scripts.Where(s => !s.started))
            {
                if(Live(s))
                {
                    s.started = true;
                    s.Send("Start");
                }
            }
            foreach(var s in scripts.Where(Live))
            {
                s.Send("Update");
            }
            Resume(c => !c.endOfFrame && c.frame < frame && Time.time >= c.until);
            // Visibility here is a fixed 800 by 600 box around the camera's position, not the
            // camera's view, and only OnBecameInvisible is sent, never OnBecameVisible as in
            // Unity.
            var view = new Bounds(Camera.main.transform.position, new Vector3(800, 600, 0));
            foreach(var r in Object.FindObjectsOfType<SpriteRenderer>())
            {
                bool was = r.isVisible;
                r.isVisible = r.enabled && view.Intersects(r.bounds);
                if(was && !r.isVisible)
                {
                    foreach(var s in r.gameObject.components.OfType<MonoBehaviour>().ToList())
                    {
                        s.Send("OnBecameInvisible");
                    }
                }
            }
            Resume(c => c.endOfFrame);
            Input.pressed.Clear();
            // Held keys are cleared every frame, so GetKey is true only on frames where the Host
            // adds the key again, as Hold does; Unity keeps it true while the key is down.
            Input.held.Clear();
            Input.clicked = false;
        }

        static bool Live(MonoBehaviour s)
        {
            return !s.destroyed && s.gameObject.activeInHierarchy;
        }

        static void Resume(System.Func<Coroutine, bool> due)
        {
            foreach(var c in coroutines.Where(due).ToList())
            {
                if(coroutines.Contains(c))
                {
                    Step(c);
                }
            }
        }

        internal static void Step(Coroutine c)
        {
            bool more = c.routine.MoveNext();
            if(!coroutines.Contains(c))
            {
                return;
            }
            if(!more)
            {
                coroutines.Remove(c);
                return;
            }
            c.frame = frame;
            c.endOfFrame = c.routine.Current is WaitForEndOfFrame;
            // Any other yielded value, including another IEnumerator, just resumes on the next
            // frame; Unity would run a yielded IEnumerator as a nested coroutine and wait for it.
            c.until = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        internal static void Wake(GameObject g)
        {
            if(!g.activeInHierarchy)
            {
                return;
            }
            foreach(var c in g.components.ToList())
            {
                Wake(c);
            }
            foreach(var t in g.transform.children.ToList())
            {
                Wake(t.gameObject);
            }
        }

        internal static void Wake(Component c)
        {
            if(c is MonoBehaviour s)
            {
                if(!s.awoken)
                {
                    s.awoken = true;
                    s.Send("Awake");
                }
                s.Send("OnEnable");
            }
        }
    }
}
