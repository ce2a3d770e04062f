// Stand-in for Unity's built-in components and assets: bodies and colliders without a physics
// simulation, cameras, materials and particles without a renderer, sound without output, and WWW
// doing a real HTTP POST.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public enum ForceMode
    {
        Acceleration, Impulse
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float drag;
        public float angularDrag = 0.05f;
        public bool isKinematic;

        // Changes the velocity as one physics step would; there is no simulation to move the body.
        // A body of mass 1.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic) velocity += mode == ForceMode.Impulse ? force : force * Time.fixedDeltaTime;
        }

        public void AddTorque(Vector3 torque)
        {
            if (!isKinematic) angularVelocity += torque * Time.fixedDeltaTime;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    // isGrounded is what the host says of the wheel's contact.
    public class WheelCollider : Collider
    {
        public bool isGrounded;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        // The first active camera tagged MainCamera.
        public static Camera main
        {
            get { return Host.objects.Where(g => g && g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class ParticleSystem : Component
    {
        public int particleCount;
        float rate = 10f;

        public void Emit(int count) { particleCount += count; }

        public EmissionModule emission { get { return new EmissionModule(this); } }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public MinMaxCurve rateOverTime
            {
                get { return system.rate; }
                set { system.rate = value.constant; }
            }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant) { this.constant = constant; }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }
    }

    // Nothing is drawn: there is no renderer.
    public static class Gizmos
    {
        public static Color color;
        public static Matrix4x4 matrix;

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    // Plays no clips: it only knows the state it was last told to play.
    public class Animator : Behaviour
    {
        public string currentState = "";

        public void Play(string stateName) { currentState = stateName; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(currentState); }
    }

    public struct AnimatorStateInfo
    {
        readonly string stateName;

        internal AnimatorStateInfo(string stateName) { this.stateName = stateName; }

        public bool IsName(string name) { return stateName == name; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool isPlaying;

        public void Play() { isPlaying = true; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    // Posts the form for real; a coroutine that yields it resumes once the answer is in.
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();

        volatile bool done;
        public string text = "";
        public string error;

        public bool isDone { get { return done; } }

        public WWW(string url, WWWForm form)
        {
            Post(url, form);
        }

        async void Post(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage answer = await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
                text = await answer.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!answer.IsSuccessStatusCode) error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            done = true;
        }
    }
}
