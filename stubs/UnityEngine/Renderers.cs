// Stand-in for Unity's renderers, particles, light and audio (Renderer, MeshRenderer,
// SpriteRenderer, ParticleSystem, ParticleSystemRenderer, TrailRenderer, LineRenderer, Light,
// AudioSource): plain holders of what the renderer and the audio would use. Nothing is drawn or
// heard; playing states follow game time.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] Material m_Material;
        Material m_Instance;

        public Material sharedMaterial { get { return m_Material; } set { m_Material = value; } }
        // The first read makes this renderer's own copy of the shared material and uses it from then on.
        public Material material
        {
            get
            {
                if (m_Material != null && m_Material != m_Instance)
                {
                    m_Instance = new Material(m_Material);
                    m_Instance.name = m_Material.name + " (Instance)";
                    m_Material = m_Instance;
                }
                return m_Material;
            }
            set { m_Material = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public sealed class ParticleSystemRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public sealed class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = { Vector3.zero, Vector3.forward };

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { System.Array.Resize(ref m_Positions, Mathf.Max(0, value)); }
        }
        // Sets the first positionCount points; positionCount itself is not changed.
        public void SetPositions(Vector3[] positions)
        {
            System.Array.Copy(positions, m_Positions, Mathf.Min(positions.Length, m_Positions.Length));
        }
    }

    public sealed class TrailRenderer : Renderer
    {
        // Seconds a point of the trail lives.
        public float time = 5f;
        readonly List<KeyValuePair<float, Vector3>> m_Points = new List<KeyValuePair<float, Vector3>>();

        // The trail is sampled when read: the object's position joins it and points older than time drop off.
        public int positionCount
        {
            get
            {
                m_Points.RemoveAll(p => p.Key < Time.time - time);
                Vector3 at = transform.position;
                if (m_Points.Count == 0 || m_Points[m_Points.Count - 1].Value != at) m_Points.Add(new KeyValuePair<float, Vector3>(Time.time, at));
                return m_Points.Count;
            }
        }
        public void Clear() { m_Points.Clear(); }
    }

    public sealed class ParticleSystem : Component
    {
        // Seconds a particle lives (the main module's start lifetime).
        float startLifetime = 5f;
        bool m_Emitting, m_HasParticles;
        float m_StoppedAt;

        // Playing while it emits and until the particles it emitted have died or been cleared.
        public bool isPlaying { get { return m_Emitting || (m_HasParticles && Time.time < m_StoppedAt + startLifetime); } }
        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren)) p.m_Emitting = p.m_HasParticles = true;
        }
        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren))
                if (p.m_Emitting)
                {
                    p.m_Emitting = false;
                    p.m_StoppedAt = Time.time;
                }
        }
        public void Clear(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren)) p.m_HasParticles = false;
        }
        ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
    }

    public sealed class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        bool m_Playing;
        float m_StartedAt;

        // A clip plays for its length (if known) unless it loops; a disabled source plays nothing.
        public bool isPlaying
        {
            get
            {
                return m_Playing && clip != null && isActiveAndEnabled
                    && (loop || clip.length <= 0 || Time.unscaledTime < m_StartedAt + clip.length);
            }
        }
        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            m_Playing = true;
            m_StartedAt = Time.unscaledTime;
        }
        public void Stop() { m_Playing = false; }
    }
}
