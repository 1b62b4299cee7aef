// Stand-in of the Unity engine: Camera, an orthographic mapping between screen pixels and the world around it. Not Unity's code.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// Half the screen's height shows this many world units.
		internal const float HalfHeight = 10f;

		public RenderTexture targetTexture { get; set; }

		public float orthographicSize { get; set; } = HalfHeight;

		public float nearClipPlane
		{
			get { return 0.3f; }
		}

		// The first enabled camera on an active object tagged "MainCamera", else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in Scene.objects)
				{
					if (go.destroyed || !go.activeSelf)
						continue;
					Camera cam = go.GetComponent<Camera>();
					if (cam == null || !cam.enabled)
						continue;
					if (go.tag == "MainCamera")
						return cam;
					if (first == null)
						first = cam;
				}
				return first;
			}
		}

		float UnitsPerPixel
		{
			get { return orthographicSize / (Screen.height / 2f); }
		}

		// Screen x, y in pixels (origin bottom left); z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float u = UnitsPerPixel;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * u, c.y + (position.y - Screen.height / 2f) * u, c.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float u = UnitsPerPixel;
			return new Vector3((position.x - c.x) / u + Screen.width / 2f, (position.y - c.y) / u + Screen.height / 2f, position.z - c.z);
		}

		// Straight ahead (+z) from the near plane under the screen point.
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), Vector3.forward);
		}

		public void Render()
		{
		}

		internal override void CopyFrom(Component source)
		{
			base.CopyFrom(source);
			targetTexture = ((Camera)source).targetTexture;
			orthographicSize = ((Camera)source).orthographicSize;
		}
	}
}
