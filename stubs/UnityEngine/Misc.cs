// Plain stand-in of the Unity engine (not the real engine): physics and rendering placeholders, gizmos.
using System;
using System.Linq;
using static System.FormattableString;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, freezeRotation;
        public float mass = 1;
        /// <summary>
        /// Velocity changes at once by force divided by mass, as an impulse would; Unity's default
        /// force mode spreads the force over the physics step.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force / mass;
    }

    public class Collider : Component { public bool enabled = true, isTrigger; }
    public class BoxCollider : Collider { }
    public struct JointSpring { public float spring; }
    public class WheelCollider : Collider { public JointSpring suspensionSpring = new JointSpring { spring = 35000 }; }
    public struct ContactPoint { public Collider otherCollider; }
    public class Collision { public ContactPoint[] contacts; }
    public struct RaycastHit { public Vector3 point; }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Terrain", "Street", "RescuedCar" };
        public static int NameToLayer(string n) => n == "" ? -1 : Array.IndexOf(names, n);
    }

    public static class Physics
    {
        // Every enabled collider on an active object in the mask is flat ground at its object's height.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            var ys = EngineHost.all.Where(g => g.activeInHierarchy && (layerMask & 1 << g.layer) != 0 && g.comps.OfType<Collider>().Any(c => c.enabled))
                .Select(g => g.transform.position.y).Where(y => y <= origin.y && origin.y - y <= maxDistance).ToList();
            if (direction.y >= 0 || ys.Count == 0) return false;
            hit.point = new Vector3(origin.x, ys.Max(), origin.z);
            return true;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => EngineHost.all.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .SelectMany(g => g.comps.OfType<Camera>()).FirstOrDefault(c => c.enabled);
    }
    public class Light : Behaviour { public float intensity = 1; }
    public static class RenderSettings { public static Material skybox; public static Color ambientSkyColor; }
    public class Material : Object { }
    public class Sprite : Object { }
    public class Mesh : Object { public Bounds bounds; }
    public class MeshFilter : Component { public Mesh sharedMesh; }
    public class Renderer : Component { public bool enabled = true; public Material sharedMaterial; }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class ParticleSystem : Component { }

    public static class Gizmos
    {
        public static Color color = Color.white;
        /// <summary>
        /// These methods print each call to the console instead of drawing in the Scene view.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius) => Console.WriteLine(Invariant($"Gizmos.DrawSphere {center} r={radius} {color}"));
        public static void DrawWireSphere(Vector3 center, float radius) => Console.WriteLine(Invariant($"Gizmos.DrawWireSphere {center} r={radius} {color}"));
        public static void DrawLine(Vector3 from, Vector3 to) => Console.WriteLine(Invariant($"Gizmos.DrawLine {from} {to} {color}"));
    }
}
