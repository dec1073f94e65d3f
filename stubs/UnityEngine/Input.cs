// Stand-in for Unity's touch input, screen and camera. Beyond Unity's API, Input.SetTouches is the touch
// screen's stand-in: the touches it is given are seen during the next frame only. The camera is orthographic.
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Touch[] current = new Touch[0];

		public static int touchCount
		{
			get { return current.Length; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])current.Clone(); }
		}

		public static Touch GetTouch(int index)
		{
			return current[index];
		}

		public static void SetTouches(params Touch[] touches)
		{
			current = touches;
		}

		internal static void EndFrame()
		{
			current = new Touch[0];
		}
	}

	public static class Screen
	{
		public static int width
		{
			get { return 1280; }
		}

		public static int height
		{
			get { return 720; }
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		// The first active camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (var gameObject in Engine.objects)
				{
					var camera = gameObject.GetComponent<Camera>();
					if (gameObject.tag == "MainCamera" && gameObject.activeInHierarchy && !(camera is null))
					{
						return camera;
					}
				}
				return null;
			}
		}

		// The screen's height spans twice the orthographic size, centred on the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unitsPerPixel = orthographicSize * 2f / Screen.height;
			var eye = transform.position;
			return new Vector3(eye.x + (position.x - Screen.width * 0.5f) * unitsPerPixel,
				eye.y + (position.y - Screen.height * 0.5f) * unitsPerPixel, eye.z + position.z);
		}
	}
}
