// Stand-in for the Unity engine (UnityEngine), which cannot run here. It holds only the members
// that the project calls, and PlayerLoop, the engine's frame loop that a host (the example) runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
public class HideInInspector : Attribute
{
}

public class Object
{
		public string name;

		/// <summary>
		/// Ends the object when the current frame ends, as the engine does.
		/// </summary>
		public static void Destroy (Object obj)
		{
				PlayerLoop.destroyed.Add (obj);
		}

		/// <summary>
		/// Copies the object with its children and components; references inside the copy point
		/// at the copy.
		/// </summary>
		public static GameObject Instantiate (GameObject original)
		{
				Dictionary<Object, Object> copies = new Dictionary<Object, Object> ();
				GameObject copy = Copy (original, copies);
				foreach (Object obj in copies.Values)
						foreach (FieldInfo field in obj.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance))
								if (field.GetValue (obj) is Object value && copies.ContainsKey (value))
										field.SetValue (obj, copies [value]);
				return copy;
		}

		static GameObject Copy (GameObject original, Dictionary<Object, Object> copies)
		{
				GameObject copy = new GameObject (original.name);
				copy.SetActive (original.activeSelf);
				copy.transform.localPosition = original.transform.localPosition;
				copy.transform.localRotation = original.transform.localRotation;
				copies [original] = copy;
				copies [original.transform] = copy.transform;
				foreach (Component component in original.components) {
						Component clone = (Component)component.MemberwiseClone ();
						clone.gameObject = copy;
						copy.components.Add (clone);
						PlayerLoop.unstarted.Add (clone);
						copies [component] = clone;
				}
				foreach (Transform child in original.transform.children)
						Copy (child.gameObject, copies).transform.parent = copy.transform;
				return copy;
		}
}

public class GameObject : Object
{
		public Transform transform;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
				this.name = name;
				transform = new Transform ();
				transform.gameObject = this;
		}

		public bool activeSelf { get; private set; } = true;

		public void SetActive (bool value)
		{
				activeSelf = value;
		}

		/// <summary>
		/// The new component's public arrays start empty, as a serialized component's do.
		/// </summary>
		public T AddComponent<T> () where T : Component, new()
		{
				T component = new T ();
				foreach (FieldInfo field in typeof (T).GetFields (BindingFlags.Public | BindingFlags.Instance))
						if (field.FieldType.IsArray)
								field.SetValue (component, Array.CreateInstance (field.FieldType.GetElementType (), 0));
				component.gameObject = this;
				components.Add (component);
				PlayerLoop.unstarted.Add (component);
				return component;
		}

		public T GetComponent<T> () where T : Component
		{
				foreach (Component component in components)
						if (component is T)
								return (T)component;
				return null;
		}
}

public class Component : Object
{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
}

public class Behaviour : Component
{
		public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
		/// <summary>
		/// Runs the routine to its first yield at once; the player loop runs the rest.
		/// </summary>
		public void StartCoroutine (IEnumerator routine)
		{
				PlayerLoop.Resume (routine);
		}

		public void StartCoroutine (string methodName)
		{
				MethodInfo method = GetType ().GetMethod (methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				StartCoroutine ((IEnumerator)method.Invoke (this, null));
		}
}

public class Transform : Component
{
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation;

		public Transform parent {
				get { return parentTransform; }
				set {
						if (parentTransform != null)
								parentTransform.children.Remove (this);
						parentTransform = value;
						if (value != null)
								value.children.Add (this);
				}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index)
		{
				return children [index];
		}

		public Vector3 position {
				get { return parent == null ? localPosition : parent.position + localPosition; }
				set { localPosition = parent == null ? value : value - parent.position; }
		}
}

public struct Vector2
{
		public float x, y;

		public Vector2 (float x, float y)
		{
				this.x = x;
				this.y = y;
		}

		public static implicit operator Vector3 (Vector2 v)
		{
				return new Vector3 (v.x, v.y, 0);
		}

		public static implicit operator Vector2 (Vector3 v)
		{
				return new Vector2 (v.x, v.y);
		}
}

public struct Vector3
{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
				this.x = x;
				this.y = y;
				this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
				return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
				return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}
}

public struct Quaternion
{
		public Vector3 eulerAngles;

		public static Quaternion Euler (Vector3 euler)
		{
				return new Quaternion { eulerAngles = euler };
		}
}

public struct Color
{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1F)
		{
				this.r = r;
				this.g = g;
				this.b = b;
				this.a = a;
		}

		public static Color white { get { return new Color (1F, 1F, 1F); } }

		public static Color grey { get { return new Color (0.5F, 0.5F, 0.5F); } }
}

public class Sprite : Object
{
}

public class Collider : Behaviour
{
}

public class Animation : Behaviour
{
		/// <summary>
		/// The clip's length in engine seconds.
		/// </summary>
		public float length = 1F;
		float playedAt = float.NegativeInfinity;

		public void Play ()
		{
				playedAt = Time.time;
		}

		public bool isPlaying { get { return Time.time < playedAt + length; } }
}

/// <summary>
/// A sound device is not rebuilt: the clip is not heard.
/// </summary>
public class AudioSource : Behaviour
{
		public void PlayOneShot (AudioClip clip)
		{
		}
}

public class AudioClip : Object
{
}

public class WaitForSeconds
{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
				this.seconds = seconds;
		}
}

public static class Time
{
		public static float time { get; internal set; }
}

public static class Random
{
		static System.Random random = new System.Random ();

		public static int Range (int min, int max)
		{
				return random.Next (min, max);
		}
}

/// <summary>
/// The engine's player loop, which the host runs one frame at a time.
/// </summary>
public static class PlayerLoop
{
		internal static List<Component> unstarted = new List<Component> ();
		internal static List<Object> destroyed = new List<Object> ();
		static List<KeyValuePair<IEnumerator, float>> waiting = new List<KeyValuePair<IEnumerator, float>> ();

		/// <summary>
		/// Ends the previous scene's components and coroutines.
		/// </summary>
		public static void LoadScene ()
		{
				unstarted.Clear ();
				destroyed.Clear ();
				waiting.Clear ();
		}

		/// <summary>
		/// Runs one frame: Start of new components, the coroutines whose wait is over, then the
		/// objects destroyed in the frame end.
		/// </summary>
		public static void RunFrame (float seconds)
		{
				Time.time += seconds;
				foreach (Component component in unstarted.ToArray ()) {
						unstarted.Remove (component);
						MethodInfo start = component.GetType ().GetMethod ("Start", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
						if (start != null)
								start.Invoke (component, null);
				}
				foreach (KeyValuePair<IEnumerator, float> routine in waiting.ToArray ())
						if (routine.Value <= Time.time) {
								waiting.Remove (routine);
								Resume (routine.Key);
						}
				foreach (Object obj in destroyed)
						if (obj is GameObject)
								((GameObject)obj).transform.parent = null;
				destroyed.Clear ();
		}

		internal static void Resume (IEnumerator routine)
		{
				if (routine.MoveNext ()) {
						WaitForSeconds wait = routine.Current as WaitForSeconds;
						waiting.Add (new KeyValuePair<IEnumerator, float> (routine, Time.time + (wait == null ? 0 : wait.seconds)));
				}
		}
}
}
