// Stand-in for UnityEngine.Camera and Screen: projection maths only (screen y from the bottom, full-screen rect).
namespace UnityEngine
{
	public static class Screen
	{
		/// <summary>
		/// Fixed at 800 by 480 pixels and 160 dpi here, whereas Unity reports the real display or
		/// window.
		/// </summary>
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
		public static float dpi { get { return 160f; } }
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
		public int cullingMask = -1;

		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>()) if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		// Half extents of the view at unit depth (perspective) or of the box (orthographic).
		Vector2 Half()
		{
			float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * aspect, h);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector2 h = Half();
			Vector3 l = new Vector3((2f * position.x / Screen.width - 1f) * h.x, (2f * position.y / Screen.height - 1f) * h.y, 1f);
			Transform t = transform;
			if (orthographic) return new Ray(t.position + t.rotation * new Vector3(l.x, l.y, nearClipPlane), t.rotation * Vector3.forward);
			return new Ray(t.position + t.rotation * (l * nearClipPlane), t.rotation * l);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector2 h = Half();
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float s = orthographic ? 1f : l.z;
			return new Vector3((l.x / (s * h.x) + 1f) * 0.5f * Screen.width, (l.y / (s * h.y) + 1f) * 0.5f * Screen.height, l.z);
		}
	}
}
