// Stand-in for the Unity engine: renderers, materials, text meshes and audio, which keep their state
// and draw or sound nothing.
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }

        public Material(Color color)
        {
            this.color = color;
        }
    }

    public class Renderer : Component
    {
        private Material _material = new Material(Color.white);
        private bool _own = true;

        // The box the mesh fills in the object's local space: a unit cube unless set.
        public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);

        // The renderer's own instance: a material handed in is copied on the next read.
        public Material material
        {
            get
            {
                if (!_own)
                {
                    _material = new Material(_material);
                    _own = true;
                }
                return _material;
            }
            set
            {
                _material = value;
                _own = false;
            }
        }

        // The world axis-aligned box around the local bounds.
        public Bounds bounds
        {
            get
            {
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = localBounds.center + Vector3.Scale(localBounds.extents,
                        new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f));
                    Vector3 p = transform.TransformPoint(corner);
                    min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
                    max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        internal override Component Copy()
        {
            Renderer copy = (Renderer)base.Copy();
            copy._material = new Material(material);
            return copy;
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class AudioClip : Object
    {
    }

    // Keeps what it was told: whether it plays, its volume, and the last one-shot and its volume.
    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }
        public float lastOneShotVolume { get; private set; }
        public int oneShots { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        public void PlayOneShot(AudioClip clip)
        {
            lastOneShot = clip;
            lastOneShotVolume = volume;
            oneShots++;
        }
    }
}
