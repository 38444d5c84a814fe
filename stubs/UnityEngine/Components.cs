// Stand-in for the Unity engine (not rebuilt here): the built-in components the game's scripts use.
// There is no renderer and no audio output; colliders are boxes whose size the host sets.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public Vector3 size;
		public bool isTrigger;
		public bool enabled = true;

		public Bounds bounds
		{
			get { return new Bounds(transform.position, size); }
		}

		public Rigidbody attachedRigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}
	}

	public enum RigidbodyConstraints
	{
		None = 0,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		internal float fallSpeed;
	}

	public class Collision
	{
		readonly Collider collider;

		internal Collision(Collider other)
		{
			collider = other;
		}

		public GameObject gameObject
		{
			get { return collider.gameObject; }
		}
	}

	/// <summary>Orthographic, looking along +z.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 1f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public static Camera main
		{
			get
			{
				return Engine.Objects().Where(go => go.activeInHierarchy && go.tag == "MainCamera")
					.Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float pixelsPerUnit = Screen.height / (2f * orthographicSize);
			Vector3 offset = position - transform.position;
			return new Vector3(offset.x * pixelsPerUnit + Screen.width / 2f, offset.y * pixelsPerUnit + Screen.height / 2f, offset.z);
		}
	}

	public class Animator : Behaviour
	{
		// Made on first use, so that copies of a prefab do not share it.
		Dictionary<string, bool> bools;

		public void SetBool(string name, bool value)
		{
			if (bools == null)
				bools = new Dictionary<string, bool>();
			bools[name] = value;
		}

		public bool GetBool(string name)
		{
			return bools != null && bools.TryGetValue(name, out bool value) && value;
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Pause()
		{
			isPlaying = false;
		}
	}
}
