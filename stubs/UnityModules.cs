/*
 * Stand-in for the Unity 4 engine's modules that the project calls: Physics and colliders (boxes, no
 * physics engine), Camera, Input, Application, PlayerPrefs (in memory), Random, Screen, Time, and
 * components that only hold their state: Renderer, Material, Animation, AudioSource, ConstantForce,
 * GUITexture. Debug and Gizmos draw nothing. Fields marked stand-in only are set by the host.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	/// A box around its transform: center and size, scaled by the transform.
	public class Collider : Behaviour {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public bool isTrigger;

		/// Distance along a unit ray to where it enters the box; a ray that starts inside misses.
		internal float? cast(Vector3 origin, Vector3 direction) {
			Vector3 s = transform.lossyScale;
			Vector3 o = transform.InverseTransformPoint(origin) - center;
			Vector3 d = Quaternion.Inverse(transform.rotation) * direction;
			float[] oa = { o.x, o.y, o.z }, da = { d.x / s.x, d.y / s.y, d.z / s.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
			double near = double.NegativeInfinity, far = double.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(da[i]) < 1e-9) {
					if (Math.Abs(oa[i]) > half[i]) return null;
					continue;
				}
				double t1 = (-half[i] - oa[i]) / da[i], t2 = (half[i] - oa[i]) / da[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && near >= 0 ? (float?)near : null;
		}

		private (Vector3 min, Vector3 max) bounds() {
			Vector3[] corners = new Vector3[8];
			for (int i = 0; i < 8; i++) {
				corners[i] = transform.TransformPoint(center + Vector3.Scale(size / 2, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1)));
			}
			return (new Vector3(corners.Min(c => c.x), corners.Min(c => c.y), corners.Min(c => c.z)),
			        new Vector3(corners.Max(c => c.x), corners.Max(c => c.y), corners.Max(c => c.z)));
		}

		internal bool overlaps(Collider other) {
			var (a, b) = (bounds(), other.bounds());
			return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
		}
	}

	public class CharacterController : Collider {
		public void Move(Vector3 motion) {
			transform.position += motion;
		}
	}

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) {
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		/// The nearest enabled collider of an active object on the mask's layers, within the distance.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) {
			direction = direction.normalized;
			hitInfo = new RaycastHit { distance = distance };
			foreach (Collider c in Engine.objects.Where(go => go.activeInHierarchy && (layerMask & 1 << go.layer) != 0).SelectMany(go => go.components).OfType<Collider>()) {
				float? t = c.enabled ? c.cast(origin, direction) : null;
				if (t <= hitInfo.distance) hitInfo = new RaycastHit { transform = c.transform, point = origin + direction * t.Value, distance = t.Value };
			}
			return hitInfo.transform != null;
		}
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;

		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		private float tanHalf => (float)Math.Tan(fieldOfView * Math.PI / 360);
		private float aspect => (float)Screen.width / Screen.height;

		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 local = new Vector3((2 * position.x / Screen.width - 1) * tanHalf * aspect, (2 * position.y / Screen.height - 1) * tanHalf, 1);
			return new Ray(transform.position, transform.rotation * local);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((p.x / (p.z * tanHalf * aspect) + 1) * Screen.width / 2, (p.y / (p.z * tanHalf) + 1) * Screen.height / 2, p.z);
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		/// Stand-in only: the host holds the left button; the engine remembers the last frame's state.
		public static bool mouseHeld;
		internal static bool mouseWasHeld;

		public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseHeld && !mouseWasHeld;
	}

	public enum RuntimePlatform { LinuxPlayer, WindowsEditor, IPhonePlayer, Android }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName;

		/// The scene is replaced at the end of the frame.
		public static void LoadLevel(string name) {
			Engine.pendingLevel = name;
		}
	}

	public static class PlayerPrefs {
		private static Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
		public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
	}

	public static class Random {
		private static System.Random random = new System.Random();

		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Screen {
		public static int width = 960, height = 640;
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public class Material : Object {
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Behaviour {
		public Material[] materials = { new Material() };

		public Material material {
			get { return materials[0]; }
			set { materials[0] = value; }
		}
	}

	public class Animation : Behaviour {
		/// Stand-in only: the clip that plays, or null while stopped.
		public string playing;
		private string last;

		public void CrossFade(string clip) {
			playing = last = clip;
		}

		public void Play() {
			playing = last;
		}

		public void Stop() {
			playing = null;
		}
	}

	public class AudioSource : Behaviour {
		public bool isPlaying;

		public void Play() {
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	public class ConstantForce : Behaviour {
		public Vector3 relativeTorque;
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
	}

	public static class Debug {
		public static void DrawLine(Vector3 start, Vector3 end) {}
	}

	public static class Gizmos {
		public static Color color;

		public static void DrawLine(Vector3 from, Vector3 to) {}
	}
}
