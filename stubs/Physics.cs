// Stand-in for the game engine's physics, camera and rendering parts: Rigidbody, sphere colliders,
// Physics.RaycastAll, a perspective Camera, MeshRenderer and MaterialPropertyBlock.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public Quaternion rotation => transform.rotation;

        /// <summary>
        /// The transform moves at once here; in Unity MovePosition takes effect at the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;
    }

    public class Collider : Component { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public bool isTrigger;

        internal float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>
        /// Every active sphere collider that the ray enters, triggers included; a sphere around the
        /// ray's origin is not hit.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            var hits = new List<RaycastHit>();
            foreach (var sphere in Engine.Live().OfType<SphereCollider>())
            {
                Vector3 toOrigin = ray.origin - sphere.transform.position;
                float b = Vector3.Dot(toOrigin, ray.direction);
                float disc = b * b - (toOrigin.sqrMagnitude - sphere.worldRadius * sphere.worldRadius);
                float distance = -b - MathF.Sqrt(Math.Max(disc, 0));
                if (disc >= 0 && distance >= 0)
                {
                    hits.Add(new RaycastHit { point = ray.origin + ray.direction * distance, distance = distance, collider = sphere });
                }
            }
            return hits.ToArray();
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public int pixelWidth = 800, pixelHeight = 600;

        /// <summary>
        /// The first active camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.Objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera"))
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c);

        /// <summary>
        /// The ray from the camera through a screen point, in pixels from the bottom left corner.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            var local = new Vector3((2 * pos.x / pixelWidth - 1) * tan * pixelWidth / pixelHeight, (2 * pos.y / pixelHeight - 1) * tan, 1);
            // The ray here starts at the camera's position; in Unity it starts on the near clip
            // plane.
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class MaterialPropertyBlock
    {
        internal Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : default;
    }

    public class MeshRenderer : Component
    {
        private readonly MaterialPropertyBlock _block = new MaterialPropertyBlock();

        public void GetPropertyBlock(MaterialPropertyBlock properties) => properties.colors = new Dictionary<string, Color>(_block.colors);
        public void SetPropertyBlock(MaterialPropertyBlock properties) => _block.colors = new Dictionary<string, Color>(properties.colors);
    }
}
