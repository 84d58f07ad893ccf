// Stand-in for Unity (UnityEngine.dll): animation (clip time only), audio (state only, no sound),
// renderers, meshes, materials, cameras and the other components the scripts touch. Art is blank:
// a host gives clips a length and meshes their arrays.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f, time;
		public WrapMode wrapMode;
		internal bool playing;

		public float length { get { return clip.length; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }

		public static implicit operator bool(AnimationState state) { return state != null; }

		/// <summary>Loop wraps; otherwise the clip stops at its end (or at its start when playing
		/// backwards) and rewinds.</summary>
		internal void Advance(float dt)
		{
			if (!playing)
				return;
			time += dt * speed;
			if (wrapMode == WrapMode.Loop) {
				if (length > 0f)
					time = ((time % length) + length) % length;
			}
			else if ((speed > 0f && time >= length) || (speed < 0f && time < 0f)) {
				playing = false;
				time = 0f;
			}
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();

		/// <summary>The default clip, which Play() plays.</summary>
		public AnimationClip clip;

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public bool isPlaying { get { return states.Any(s => s.playing); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode });
			if (this.clip == null)
				this.clip = clip;
		}

		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s ? s.clip : null; }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s && s.playing; }
		public bool Play() { return clip != null && Play(clip.name); }

		/// <summary>Stops the others; a state already playing goes on without rewinding.</summary>
		public bool Play(string name)
		{
			AnimationState state = this[name];
			if (!state)
				return false;
			foreach (AnimationState s in states.Where(s => s != state))
				s.playing = false;
			state.playing = true;
			return true;
		}

		/// <summary>Switches at once: there is no blending.</summary>
		public void CrossFade(string name) { Play(name); }

		public void Stop()
		{
			foreach (AnimationState s in states) {
				s.playing = false;
				s.time = 0f;
			}
		}

		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

		internal void Advance(float dt)
		{
			foreach (AnimationState s in states)
				s.Advance(dt);
		}

		internal override void OnCloned()
		{
			states = states.Select(s => new AnimationState { name = s.name, clip = s.clip, speed = s.speed, time = s.time, wrapMode = s.wrapMode, playing = s.playing }).ToList();
		}
	}

	public class AudioClip : Object { }

	/// <summary>No sound is made: the source keeps its state.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute, playOnAwake = true;
		public float volume = 1f;

		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public class Texture : Object { }

	public class Material : Object
	{
		public Color color = new Color(1f, 1f, 1f, 1f);

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
		}
	}

	public class Renderer : Component
	{
		Material[] materials = new Material[0];
		bool instanced;
		internal bool isVisible;

		public bool enabled = true;

		/// <summary>The renderer's own copy of its first material, made on first use.</summary>
		public Material material
		{
			get {
				if (!instanced)
					material = materials.Length > 0 && materials[0] != null ? new Material(materials[0]) : new Material();
				return materials[0];
			}
			set {
				if (materials.Length == 0)
					materials = new Material[1];
				materials[0] = value;
				instanced = true;
			}
		}

		public Material[] sharedMaterials { get { return (Material[])materials.Clone(); } set { materials = value; instanced = false; } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		/// <summary>
		/// In this stub, mesh reads and writes the shared mesh itself, unlike Unity, where the
		/// first read of mesh gives the filter its own copy.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Mesh : Object
	{
		List<int[]> subMeshes = new List<int[]> { new int[0] };

		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public Color32[] colors32 = new Color32[0];

		public int subMeshCount { get { return subMeshes.Count; } }

		/// <summary>All submeshes' triangles; setting makes one submesh.</summary>
		public int[] triangles { get { return subMeshes.SelectMany(t => t).ToArray(); } set { subMeshes = new List<int[]> { value }; } }

		public int[] GetTriangles(int submesh) { return (int[])subMeshes[submesh].Clone(); }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f;
		public bool orthographic;

		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main { get { return Host.Components<Camera>().FirstOrDefault(c => c.live && c.gameObject.tag == "MainCamera"); } }

		float aspect { get { return (float)Screen.width / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			float x = position.x / Screen.width * 2f - 1f, y = position.y / Screen.height * 2f - 1f;
			if (orthographic)
				return new Ray(transform.TransformPoint(new Vector3(x * orthographicSize * aspect, y * orthographicSize, 0f)), transform.forward);
			float tan = (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Ray(transform.position, transform.TransformDirection(new Vector3(x * tan * aspect, y * tan, 1f)));
		}

		/// <summary>Whether the point lies in the view volume.</summary>
		internal bool Sees(Vector3 point)
		{
			Vector3 p = transform.InverseTransformPoint(point);
			if (p.z < nearClipPlane || p.z > farClipPlane)
				return false;
			float h = orthographic ? orthographicSize : p.z * (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return System.Math.Abs(p.y) <= h && System.Math.Abs(p.x) <= h * aspect;
		}
	}

	/// <summary>Nothing is emitted.</summary>
	public class ParticleSystem : Component
	{
		public bool loop = true;

		public void Play() { }
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}
}
