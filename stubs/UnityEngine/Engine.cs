// Stand-in for the Unity engine (UnityEngine), which no registry serves: the player loop that the
// host drives frame by frame, and plain physics (boxes, rays, overlaps; no forces, no gravity).
// Engine is the stand-in's own face to the host; the engine has no such class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public static class Engine {
	public const float step = 0.02f;
	public static readonly List<GameObject> scene = new List<GameObject>();
	public static Action<int> build;  // the host builds the level of that index
	public static string[] levels = { };  // the levels' names by index, as the build settings give them
	public static bool quit;
	internal static int levelAsked = -1;
	internal static readonly List<(Object obj, float time)> destroying = new List<(Object, float)>();
	static readonly List<(MonoBehaviour owner, IEnumerator routine, float time)> waiting = new List<(MonoBehaviour, IEnumerator, float)>();
	static int frames;

	public static void Load(int level) {
		foreach (var g in scene) g.destroyed = true;
		scene.Clear();
		waiting.Clear();
		destroying.Clear();
		levelAsked = -1;
		Application.loadedLevel = level;
		build(level);
	}

	public static void Frame() {
		Time.time = ++frames * step;
		Time.deltaTime = step;
		foreach (var b in Behaviours().Where(b => !b.started)) {
			b.started = true;
			Send(b, "Start");
		}
		foreach (var b in Behaviours()) Send(b, "FixedUpdate");
		Physics.Step();
		foreach (var b in Behaviours()) Send(b, "Update");
		foreach (var w in waiting.Where(w => w.time <= Time.time).ToList()) {
			waiting.Remove(w);
			if (w.owner.gameObject) Resume(w.owner, w.routine);
		}
		foreach (var d in destroying.Where(d => d.time <= Time.time).ToList()) {
			destroying.Remove(d);
			d.obj.destroyed = true;
		}
		scene.RemoveAll(g => g.gone);
		if (levelAsked >= 0) Load(levelAsked);
	}

	// Runs a coroutine up to its next yield; a WaitForSeconds takes it up again that much later.
	internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
		if (routine.MoveNext())
			waiting.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
	}

	static List<MonoBehaviour> Behaviours() => Active<MonoBehaviour>().ToList();

	// The components of type T on the objects that are active in the scene.
	public static IEnumerable<T> Active<T>() => scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>());

	// Calls the message by name on each behaviour of the object, as the engine does.
	internal static void Send(GameObject target, string message, object argument = null) {
		foreach (var b in target.components.OfType<MonoBehaviour>().ToList()) Send(b, message, argument);
	}

	static void Send(MonoBehaviour b, string message, object argument = null) {
		var method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (method != null) method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { argument });
	}
}

public static class Physics {
	static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
	static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

	public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) {
		if (ignore) ignoredLayers.Add(Layers(layer1, layer2));
		else ignoredLayers.Remove(Layers(layer1, layer2));
	}

	static (int, int) Layers(int a, int b) => (Math.Min(a, b), Math.Max(a, b));

	static List<Collider> Colliders() => Engine.Active<Collider>().Where(c => !(c is WheelCollider)).ToList();

	public static bool Raycast(Ray ray, out RaycastHit hitInfo) =>
		Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity);

	// The nearest box that the ray enters within maxDistance; a box that holds the origin is not hit.
	public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
		hitInfo = default;
		float length = direction.magnitude;
		if (length == 0) return false;
		var unit = direction / length;
		foreach (var c in Colliders()) {
			var box = c.bounds;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				if (unit[i] == 0) {
					if (origin[i] < box.min[i] || origin[i] > box.max[i]) far = float.NegativeInfinity;
					continue;
				}
				float t1 = (box.min[i] - origin[i]) / unit[i], t2 = (box.max[i] - origin[i]) / unit[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (near > 0 && near <= far && near <= maxDistance && (hitInfo.collider == null || near < hitInfo.distance))
				hitInfo = new RaycastHit { collider = c, point = origin + unit * near, distance = near };
		}
		return hitInfo.collider != null;
	}

	// One physics step: bodies move by their velocity; two boxes that start to overlap, at least one
	// on a body and not both on the same (a child's box is its parent's body's), send OnTriggerEnter
	// or OnCollisionEnter; renderers that were in the main camera's view in z and leave it get
	// OnBecameInvisible.
	internal static void Step() {
		foreach (var body in Engine.Active<Rigidbody>())
			body.position += body.velocity * Engine.step;

		var colliders = Colliders();
		var now = new HashSet<(Collider, Collider)>();
		for (int i = 0; i < colliders.Count; i++)
			for (int j = i + 1; j < colliders.Count; j++) {
				Collider a = colliders[i], b = colliders[j];
				var bodyA = a.attachedRigidbody;
				if ((bodyA == null && b.attachedRigidbody == null) || bodyA == b.attachedRigidbody || !Overlap(a.bounds, b.bounds)) continue;
				now.Add((a, b));
				if (touching.Contains((a, b))) continue;
				if (a.isTrigger || b.isTrigger) {
					Engine.Send(a.gameObject, "OnTriggerEnter", b);
					Engine.Send(b.gameObject, "OnTriggerEnter", a);
				} else if (!ignoredLayers.Contains(Layers(a.gameObject.layer, b.gameObject.layer))) {
					Engine.Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
					Engine.Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
				}
			}
		touching = now;

		var camera = Camera.main;
		if (camera == null) return;
		foreach (var renderer in Engine.Active<Renderer>().ToList()) {
			float z = renderer.transform.position.z - camera.transform.position.z;
			bool visible = z > camera.nearClipPlane && z < camera.farClipPlane;
			if (renderer.isVisible && !visible) Engine.Send(renderer.gameObject, "OnBecameInvisible");
			renderer.isVisible = visible;
		}
	}

	static bool Overlap(Bounds a, Bounds b) {
		for (int i = 0; i < 3; i++)
			if (a.max[i] <= b.min[i] || b.max[i] <= a.min[i]) return false;
		return true;
	}
}

}
