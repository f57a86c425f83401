// Stand-in for UnityEngine's built-in components and assets: renderers, sprites, textures,
// materials, colliders (2D and 3D boxes), Physics.Raycast, Camera, Animator, AudioSource.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Behaviour
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Sprite : Object
    {
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { rect = rect, name = rect.width + "x" + rect.height };
    }

    public class Texture : Object
    {
    }

    public enum TextureFormat { RGB24 }

    /// <summary>Size only: the screen it reads is blank, so there are no pixels to keep.</summary>
    public class Texture2D : Texture
    {
        public int width, height;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
        }

        public void Apply()
        {
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    /// <summary>SetTrigger enters the state of that name for one second of game time, then the entry state.</summary>
    public class Animator : Behaviour
    {
        string trigger;
        int until;

        public string state => Engine.frame < until ? trigger : "Entry";

        public void SetTrigger(string name)
        {
            trigger = name;
            until = Engine.frame + (int)Math.Round(1 / Engine.Step);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = state };
    }

    public struct AnimatorStateInfo
    {
        internal string name;

        public bool IsName(string name) => this.name == name;
    }

    public class Collider2D : Behaviour
    {
    }

    /// <summary>A box at the object's position, size times its scale.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new(1, 1);
    }

    /// <summary>A box at the object's position, size times its scale.</summary>
    public class Collider : Behaviour
    {
        public Vector3 size = new(1, 1, 1);
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider box on a ray straight ahead (+z), as the camera casts them.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            var hit = Engine.Active<Collider>().Where(c => c.enabled).Select(c => (c, p: c.transform.position, s: Scaled(c.size, c.transform.localScale)))
                .Where(h => Math.Abs(ray.origin.x - h.p.x) * 2 <= h.s.x && Math.Abs(ray.origin.y - h.p.y) * 2 <= h.s.y && h.p.z + h.s.z / 2 >= ray.origin.z)
                .OrderBy(h => h.p.z - h.s.z / 2).FirstOrDefault();
            hitInfo = new RaycastHit { transform = hit.c?.transform };
            return hit.c != null;
        }

        static Vector3 Scaled(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);
    }

    /// <summary>An orthographic camera looking along +z.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => Engine.Active<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float unit = 2 * orthographicSize / Screen.height;
            var p = transform.position;
            return new Ray(new Vector3(p.x + (pos.x - Screen.width / 2f) * unit, p.y + (pos.y - Screen.height / 2f) * unit, p.z), new Vector3(0, 0, 1));
        }
    }
}
