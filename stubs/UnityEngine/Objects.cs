// Stand-in for the Unity engine (UnityEngine), which no registry serves: objects, components and the
// engine's static services, only the members that src/ and the example call. Components that the
// engine would render, play or animate just keep the values that the scripts set. A parent carries
// its children's position, rotation and active state, not their scale.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

/// <summary>
/// A GameObject joins Engine.scene when it is constructed, and Engine finds its components there
/// each frame. Destroy only queues an object; Engine.Frame marks it destroyed once its time comes,
/// and from then on it tests false.
/// </summary>
public class Object {
	public string name;
	internal bool destroyed;
	public static implicit operator bool(Object o) => o != null && !o.destroyed;

	// Copies a prefab's object and each of its components, placed at position and rotation.
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		// Only the object's own components are copied, not its children, unlike Unity, which
		// clones the whole hierarchy. The copy's transform is put at scene root.
		var source = (GameObject)original;
		var copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer, active = source.active };
		copy.components.Clear();
		foreach (var component in source.components) {
			var clone = (Component)component.MemberwiseClone();
			clone.gameObject = copy;
			copy.components.Add(clone);
			if (clone is MonoBehaviour behaviour) behaviour.started = false;
			if (clone is Transform transform) {
				copy.transform = transform;
				transform.parent = null;
				transform.localPosition = position;
				transform.localRotation = rotation;
			}
		}
		return copy;
	}

	public static void Destroy(Object obj, float t = 0) => Engine.destroying.Add((obj, Time.time + t));
}

public class GameObject : Object {
	public string tag = "Untagged";
	public int layer;
	public bool active = true;
	public Transform transform;
	internal readonly List<Component> components = new List<Component>();

	public GameObject(string name) {
		this.name = name;
		transform = AddComponent<Transform>();
		Engine.scene.Add(this);
	}

	public void SetActive(bool value) => active = value;
	internal bool gone => destroyed || transform.parent != null && transform.parent.gameObject.gone;
	public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
	public T AddComponent<T>() where T : Component, new() {
		var component = new T { gameObject = this };
		components.Add(component);
		return component;
	}
	public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
	public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
	public Renderer renderer => GetComponent<Renderer>();
}

public class Component : Object {
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
	public Component GetComponent(Type type) => gameObject.GetComponent(type);
}

public class Behaviour : Component { }

public class MonoBehaviour : Behaviour {
	internal bool started;
	public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
}

public class WaitForSeconds {
	internal readonly float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class Transform : Component {
	public Transform parent;
	public Vector3 localPosition, localScale = Vector3.one;
	public Quaternion localRotation = Quaternion.identity;
	public Vector3 position {
		get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
		set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
	}
	public Quaternion rotation {
		get => parent == null ? localRotation : parent.rotation * localRotation;
		set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
	}
	public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
	public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
	public Vector3 right => rotation * Vector3.right;
	public Vector3 up => rotation * Vector3.up;
	public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(point, localScale);
	public void Rotate(Vector3 eulerAngles) => localRotation = localRotation * Quaternion.Euler(eulerAngles);
}

public class Rigidbody : Component {
	public Vector3 velocity, centerOfMass;
	public Vector3 position { get => transform.position; set => transform.position = value; }
}

// An axis-aligned box at its object's position, scaled by the object's localScale (sign aside).
public class Collider : Component {
	public Vector3 center, size = Vector3.one;
	public bool isTrigger;
	/// <summary>
	/// The transform's rotation is ignored here, while Unity's bounds enclose the rotated box.
	/// </summary>
	public Bounds bounds {
		get {
			var s = transform.localScale;
			var scale = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
			return new Bounds(transform.position + Vector3.Scale(center, scale), Vector3.Scale(size, scale));
		}
	}
	public Rigidbody attachedRigidbody {
		get {
			for (var t = transform; t != null; t = t.parent)
				if (t.rigidbody != null) return t.rigidbody;
			return null;
		}
	}
}

// The wheel's values are set by the scripts and by whoever drives the wheel (the host); no box.
public class WheelCollider : Collider {
	public float motorTorque, steerAngle, rpm, radius, suspensionDistance;
	public WheelHit groundHit;
	/// <summary>
	/// This stub always reports a hit, with whatever values the host set, while Unity returns false
	/// when the wheel is off the ground.
	/// </summary>
	public bool GetGroundHit(out WheelHit hit) { hit = groundHit; return true; }
}

public struct WheelHit {
	public Vector3 point;
	public float sidewaysSlip;
}

public class Collision {
	public GameObject gameObject;
}

public struct RaycastHit {
	public Collider collider;
	public Vector3 point;
	public float distance;
}

public enum AudioRolloffMode { Logarithmic, Linear, Custom }

public class AudioSource : Behaviour {
	public float pitch = 1, volume = 1, minDistance;
	public bool playOnAwake, loop;
	public AudioRolloffMode rolloffMode;
	public bool isPlaying { get; private set; }
	public void Play() => isPlaying = true;
	public void Stop() => isPlaying = false;
}

public class Animator : Behaviour {
	readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
	readonly Dictionary<string, float> floats = new Dictionary<string, float>();
	public void SetLayerWeight(int layer, float weight) => layerWeights[layer] = weight;
	public float GetLayerWeight(int layer) => layerWeights.GetValueOrDefault(layer);
	public void SetFloat(string name, float value) => floats[name] = value;
	public float GetFloat(string name) => floats.GetValueOrDefault(name);
}

public class AnimationState { }

public class Camera : Behaviour {
	public float nearClipPlane = 0.3f, farClipPlane = 1000;
	public static Camera main => Engine.Active<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
	// A plain orthographic UI camera: one world unit a pixel, looking along +z.
	public Ray ScreenPointToRay(Vector3 point) => new Ray(transform.position + new Vector3(point.x, point.y, 0), Vector3.forward);
}

public class GUIText : Behaviour {
	public string text;
}

public class Mesh : Object {
	public Bounds bounds;
}

public class MeshFilter : Component {
	public Mesh mesh = new Mesh();
}

public class Material : Object {
	readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
	public void SetColor(string name, Color color) => colors[name] = color;
	public Color GetColor(string name) => colors.GetValueOrDefault(name);
}

public class Renderer : Component {
	public Material material = new Material();
	public bool isVisible { get; internal set; }
}

public struct Touch {
	public Vector2 position;
}

public static class Time {
	public static float time { get; internal set; }
	public static float deltaTime { get; internal set; }
}

// The host sets the keys held, the touches and the acceleration before each frame.
public static class Input {
	public static readonly HashSet<string> keys = new HashSet<string>();
	public static Touch[] touches = { };
	public static Vector3 acceleration;
	public static bool GetKey(string name) => keys.Contains(name);
	public static float GetAxis(string axisName) =>
		axisName == "Horizontal" ? Held("d", "right") - Held("a", "left") : Held("w", "up") - Held("s", "down");
	static int Held(string key, string arrow) => GetKey(key) || GetKey(arrow) ? 1 : 0;
}

public static class Screen {
	public static int width { get; private set; } = 1280;
	public static int height { get; private set; } = 720;
	public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
}

public enum RuntimePlatform { WindowsEditor, WindowsPlayer, WindowsWebPlayer, LinuxPlayer, Android, IPhonePlayer }

public static class Application {
	public static int loadedLevel { get; internal set; }
	public static string loadedLevelName => Engine.levels[loadedLevel];
	/// <summary>
	/// A fixed value in this stub, where Unity reports the platform it runs on.
	/// </summary>
	public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
	public static void LoadLevel(int index) => Engine.levelAsked = index;
	public static void LoadLevel(string name) => LoadLevel(Array.IndexOf(Engine.levels, name));
	public static void Quit() => Engine.quit = true;
}

/// <summary>
/// Values live in memory only and are lost when the process ends, unlike Unity, which saves them.
/// </summary>
public static class PlayerPrefs {
	static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
	public static int GetInt(string key) => ints.GetValueOrDefault(key);
	public static void SetInt(string key, int value) => ints[key] = value;
}

}
