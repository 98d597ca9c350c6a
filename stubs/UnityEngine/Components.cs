// Part of the stand-in of the Unity engine: built-in components that only store their values (Camera, Animator, AudioSource, Renderer, colliders, CanvasGroup).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public int cullingMask { get; set; } = -1;
		public float farClipPlane { get; set; } = 1000f;
		// No projection: screen and world points are taken as the same.
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		/// <summary>
		/// The ray starts at the screen point itself and runs along the camera's forward axis.
		/// Unity casts it from the camera through that point of the view.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 pos) { return new Ray(pos, transform.forward); }
	}

	public class RuntimeAnimatorController : Object
	{
		internal AnimationClip[] m_Clips = new AnimationClip[0];
	}

	// Overrides of the controller's clips, by clip or by the clip's name.
	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		RuntimeAnimatorController m_Controller;
		readonly Dictionary<AnimationClip, AnimationClip> m_Overrides = new Dictionary<AnimationClip, AnimationClip>();

		public AnimatorOverrideController() { }
		public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set { m_Controller = value; m_Overrides.Clear(); m_Clips = value != null ? value.m_Clips : new AnimationClip[0]; }
		}
		public int overridesCount { get { return m_Clips.Length; } }
		public AnimationClip this[string name]
		{
			get { foreach (AnimationClip c in m_Clips) if (c != null && c.name == name) return Get(c); return null; }
			set { foreach (AnimationClip c in m_Clips) if (c != null && c.name == name) Set(c, value); }
		}
		AnimationClip Get(AnimationClip clip) { return m_Overrides.TryGetValue(clip, out AnimationClip o) ? o : null; }
		void Set(AnimationClip clip, AnimationClip value) { if (value == null) m_Overrides.Remove(clip); else m_Overrides[clip] = value; }
		public void GetOverrides(List<KeyValuePair<AnimationClip, AnimationClip>> overrides)
		{
			overrides.Clear();
			foreach (AnimationClip c in m_Clips) overrides.Add(new KeyValuePair<AnimationClip, AnimationClip>(c, Get(c)));
		}
		public void ApplyOverrides(IList<KeyValuePair<AnimationClip, AnimationClip>> overrides)
		{
			foreach (KeyValuePair<AnimationClip, AnimationClip> kv in overrides) if (kv.Key != null) Set(kv.Key, kv.Value);
		}
	}

	// Stores the parameters and the state played; nothing animates.
	public sealed class Animator : Behaviour
	{
		readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
		internal int m_State;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed { get; set; } = 1f;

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
		/// <summary>
		/// Only the state hash is kept; the layer and the normalized start time are ignored. Unity
		/// moves that layer to the named state at the given time.
		/// </summary>
		public void Play(int stateNameHash, int layer, float normalizedTime) { m_State = stateNameHash; }
		public void SetInteger(string name, int value) { m_Ints[name] = value; }
	}

	public class AudioBehaviour : Behaviour { }

	// Holds its settings; nothing is heard.
	public sealed class AudioSource : AudioBehaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float pitch { get; set; } = 1f;
		public float volume { get; set; } = 1f;
		public void Play() { }
		public void Pause() { }
	}

	public class Renderer : Component
	{
		Material m_Material;
		public Material material { get { return m_Material ?? (m_Material = new Material { name = "Default-Material" }); } set { m_Material = value; } }
	}
	public class SkinnedMeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
	public class SphereCollider : Collider { }

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}
}
