// Part of the stand-in of the Unity engine: built-in components that only store their values (Camera, Animator, AudioSource, renderers, colliders, Canvas, CanvasGroup).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

	public sealed class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (Object o in Loop.FindActive(typeof(Camera))) if (((Camera)o).enabled && ((Camera)o).CompareTag("MainCamera")) return (Camera)o;
				return null;
			}
		}
		public static Camera current { get { return main; } }
		public int cullingMask { get; set; } = -1;
		public float farClipPlane { get; set; } = 1000f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float fieldOfView { get; set; } = 60f;
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; }
		public float depth { get; set; }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public Color backgroundColor { get; set; } = Color.black;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture { get; set; }
		// No projection: screen and world points are taken as the same.
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
		public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z); }
		public Vector3 ViewportToWorldPoint(Vector3 position) { return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z); }
		public Ray ScreenPointToRay(Vector3 pos) { return new Ray(pos, transform != null ? transform.forward : Vector3.forward); }
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}

	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		RuntimeAnimatorController m_Controller;
		readonly Dictionary<AnimationClip, AnimationClip> m_Overrides = new Dictionary<AnimationClip, AnimationClip>();

		public AnimatorOverrideController() { }
		public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set { m_Controller = value; m_Overrides.Clear(); animationClips = value != null ? value.animationClips : new AnimationClip[0]; }
		}
		AnimationClip[] Originals { get { return m_Controller != null ? m_Controller.animationClips : new AnimationClip[0]; } }
		public int overridesCount { get { return Originals.Length; } }
		public AnimationClip this[string name]
		{
			get { foreach (AnimationClip c in Originals) if (c != null && c.name == name) return this[c]; return null; }
			set { foreach (AnimationClip c in Originals) if (c != null && c.name == name) this[c] = value; }
		}
		public AnimationClip this[AnimationClip clip]
		{
			get { return clip != null && m_Overrides.TryGetValue(clip, out AnimationClip o) ? o : null; }
			set { if (clip == null) return; if (value == null) m_Overrides.Remove(clip); else m_Overrides[clip] = value; }
		}
		public void GetOverrides(List<KeyValuePair<AnimationClip, AnimationClip>> overrides)
		{
			overrides.Clear();
			foreach (AnimationClip c in Originals) overrides.Add(new KeyValuePair<AnimationClip, AnimationClip>(c, this[c]));
		}
		public void ApplyOverrides(IList<KeyValuePair<AnimationClip, AnimationClip>> overrides)
		{
			foreach (KeyValuePair<AnimationClip, AnimationClip> kv in overrides) this[kv.Key] = kv.Value;
		}
	}

	public sealed class Animator : Behaviour
	{
		readonly Dictionary<int, object> m_Params = new Dictionary<int, object>();
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }
		public int currentStateHash { get; private set; }
		public float currentNormalizedTime { get; private set; }

		// FNV-1a, so the same name always gives the same hash.
		public static int StringToHash(string name)
		{
			unchecked
			{
				uint h = 2166136261;
				foreach (char ch in name ?? "") { h ^= ch; h *= 16777619; }
				return (int)h;
			}
		}
		public void Play(string stateName) { Play(StringToHash(stateName), -1, 0f); }
		public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
		public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
		public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, 0f); }
		public void Play(int stateNameHash, int layer, float normalizedTime) { currentStateHash = stateNameHash; currentNormalizedTime = normalizedTime; }
		public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName); }
		public void SetInteger(string name, int value) { m_Params[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { m_Params[id] = value; }
		public int GetInteger(string name) { return m_Params.TryGetValue(StringToHash(name), out object v) && v is int i ? i : 0; }
		public void SetFloat(string name, float value) { m_Params[StringToHash(name)] = value; }
		public float GetFloat(string name) { return m_Params.TryGetValue(StringToHash(name), out object v) && v is float f ? f : 0f; }
		public void SetBool(string name, bool value) { m_Params[StringToHash(name)] = value; }
		public bool GetBool(string name) { return m_Params.TryGetValue(StringToHash(name), out object v) && v is bool b && b; }
		public void SetTrigger(string name) { m_Params[StringToHash(name)] = true; }
		public void ResetTrigger(string name) { m_Params.Remove(StringToHash(name)); }
		public void Rebind() { m_Params.Clear(); }
	}

	public class AudioBehaviour : Behaviour { }

	public sealed class AudioSource : AudioBehaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float pitch { get; set; } = 1f;
		public float volume { get; set; } = 1f;
		public bool playOnAwake { get; set; } = true;
		public float time { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Pause() { isPlaying = false; }
		public void UnPause() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; time = 0f; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public sealed class AudioListener : AudioBehaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public class Renderer : Component
	{
		Material m_Material;
		public bool enabled { get; set; } = true;
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public Material material { get { return m_Material ?? (m_Material = new Material((Shader)null) { name = "Default-Material" }); } set { m_Material = value; } }
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return new[] { material }; } set { if (value != null && value.Length > 0) material = value[0]; } }
		public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		public Vector3 center { get; set; }
	}
	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
	}
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1f;
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}

	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public Camera worldCamera { get; set; }
		public float planeDistance { get; set; } = 100f;
		public float scaleFactor { get; set; } = 1f;
		public float referencePixelsPerUnit { get; set; } = 100f;
		public bool overrideSorting { get; set; }
		public bool pixelPerfect { get; set; }
		public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool isRootCanvas { get { Transform p = transform.parent; return p == null || p.GetComponentInParent<Canvas>() == null; } }
		public Canvas rootCanvas { get { Canvas c = this; for (Transform t = transform.parent; t != null; t = t.parent) { Canvas p = t.GetComponent<Canvas>(); if (p != null) c = p; } return c; } }
		public static void ForceUpdateCanvases() { }
	}
}
