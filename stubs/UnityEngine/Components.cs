// Stand-in for Unity: Component, Behaviour, MonoBehaviour (coroutines), Animator, Rigidbody2D,
// AudioSource/AudioClip, Camera and Canvas.
// Leaves out: animator controllers and clips (every state is a placeholder clip of 0.25 s),
// collisions and fixed-step physics (Rigidbody2D only falls under gravity), sound output,
// camera rendering and canvas layout.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject
        {
            get { return mGameObject; }
        }

        public Transform transform
        {
            get { return mGameObject.mTransform; }
        }

        public string tag
        {
            get { return mGameObject.tag; }
        }

        public T GetComponent<T>()
        {
            return mGameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && mGameObject is object && mGameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken;
        internal bool mStarted;
        internal List<Frame.Routine> mRoutines;

        // Runs the routine at once up to its first yield; Frame.RunFrame resumes it.
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Frame.Routine(routine);
            if (mRoutines == null) mRoutines = new List<Frame.Routine>();
            mRoutines.Add(r);
            Frame.Step(this, r);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly float mNormalizedTime;

        internal AnimatorStateInfo(float normalizedTime)
        {
            mNormalizedTime = normalizedTime;
        }

        public float normalizedTime
        {
            get { return mNormalizedTime; }
        }
    }

    // The current state is the bool parameter most recently set to true (or the default state
    // when none is true). Parameter changes take effect at the engine tick of the frame
    // (between Update and LateUpdate), as in Unity's animator update: a change of state, or a
    // bool set to true again, restarts the state at normalizedTime 0.
    public class Animator : Behaviour
    {
        private const float ClipLength = 0.25f;
        private readonly Dictionary<string, bool> mBools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> mFloats = new Dictionary<string, float>();
        private readonly List<string> mRaised = new List<string>();
        private string mState = "";
        private float mNormalizedTime;

        public void SetBool(string name, bool value)
        {
            mBools.TryGetValue(name, out bool old);
            mBools[name] = value;
            if (value && !old) mRaised.Add(name);
        }

        public void SetFloat(string name, float value)
        {
            mFloats[name] = value;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(mNormalizedTime);
        }

        internal void Tick(float deltaTime)
        {
            string next = "";
            bool restart = false;
            for (int i = mRaised.Count - 1; i >= 0 && !restart; i--)
            {
                if (mBools[mRaised[i]])
                {
                    next = mRaised[i];
                    restart = true;
                }
            }
            mRaised.Clear();
            if (!restart)
            {
                if (mState.Length > 0 && mBools[mState]) next = mState;
                else
                {
                    foreach (KeyValuePair<string, bool> p in mBools)
                    {
                        if (p.Value)
                        {
                            next = p.Key;
                            break;
                        }
                    }
                }
            }
            if (restart || next != mState)
            {
                mState = next;
                mNormalizedTime = 0f;
            }
            // The controller's speed multiplier parameter.
            float speed = mFloats.TryGetValue("AnimationSpeed", out float s) && s > 0f ? s : 1f;
            mNormalizedTime += deltaTime * speed / ClipLength;
        }
    }

    // Velocity from forces and gravity, integrated once per frame into the transform.
    public class Rigidbody2D : Component
    {
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private float m_GravityScale = 1f;
        private Vector2 mVelocity;
        private Vector2 mForce;

        public void AddForce(Vector2 force)
        {
            mForce += force;
        }

        internal void Tick(float deltaTime)
        {
            mVelocity.x += mForce.x / m_Mass * deltaTime;
            mVelocity.y += (mForce.y / m_Mass - 9.81f * m_GravityScale) * deltaTime;
            mForce = new Vector2(0f, 0f);
            transform.position += new Vector3(mVelocity.x * deltaTime, mVelocity.y * deltaTime, 0f);
        }
    }

    // No sound is made.
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_audioClip;
        [SerializeField] private bool m_Loop;
        [SerializeField] private float m_Volume = 1f;

        public AudioClip clip
        {
            get { return m_audioClip; }
            set { m_audioClip = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = value; }
        }

        public void Play()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void Stop()
        {
        }
    }

    // Host-facing: blank clips are made with new AudioClip { name = "..." }.
    public class AudioClip : Object
    {
    }

    public class Camera : Behaviour
    {
        [SerializeField] private float m_OrthographicSize = 5f;

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        // The first enabled camera, active in the scene, whose object is tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Component c in GameObject.SceneComponents())
                {
                    if (c is Camera cam && cam.enabled && cam.tag == "MainCamera") return cam;
                }
                return null;
            }
        }
    }

    public class Canvas : Behaviour
    {
    }
}
