// Stand-in for the Unity engine (UnityEngine): the built-in components the game uses (box trigger,
// renderer and material, orthographic camera, audio source). Nothing is drawn and no sound is played.
namespace UnityEngine
{
	// A box trigger centred on its transform; Player checks the overlaps.
	public class Collider : Component
	{
		public Vector3 size { get; set; } = Vector3.one;
		public bool enabled { get; set; } = true;
	}

	public class Renderer : Component
	{
		Material m_Material;

		public Material material
		{
			get { return m_Material ?? (m_Material = new Material()); }
			set { m_Material = value; }
		}
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset { get; set; }
	}

	public class Camera : Behaviour
	{
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public float orthographicSize { get; set; } = 5f;

		// The first active, enabled camera named "Main Camera", else the first active, enabled camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Component c in Player.Components)
				{
					Camera cam = c as Camera;
					if (cam is null || cam.destroyed || !cam.enabled || !cam.gameObject.activeInHierarchy)
					{
						continue;
					}
					if (cam.gameObject.name == "Main Camera")
					{
						return cam;
					}
					first = first ?? cam;
				}
				return first;
			}
		}

		// Orthographic projection to pixels: (0, 0) is the bottom-left of the screen; z is the depth
		// in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Rect r = rect;
			float aspect = (r.width * Screen.width) / (r.height * Screen.height);
			float x = (r.x + r.width * (0.5f + local.x / (2f * orthographicSize * aspect))) * Screen.width;
			float y = (r.y + r.height * (0.5f + local.y / (2f * orthographicSize))) * Screen.height;
			return new Vector3(x, y, local.z);
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float spatialBlend { get; set; }
		public float volume { get; set; } = 1f;
		public bool isPlaying { get; private set; }

		// Nothing is heard: playing only marks the source, and a clip is never over on its own.
		// Like Unity, a source without a clip, disabled or on an inactive object does not play.
		public void Play()
		{
			if (clip && enabled && gameObject.activeInHierarchy)
			{
				isPlaying = true;
			}
		}

		public void Stop() => isPlaying = false;
	}
}
