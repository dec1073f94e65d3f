using UnityEngine;

/// <summary>
/// Reads the touches each frame and passes each on by its phase.
/// </summary>
public class TouchModel : MonoBehaviour
{
	public delegate void TouchDelegate(int touchIndex, Vector3 position);
	public TouchDelegate touchBeginEvent;
	public TouchDelegate touchMoveEvent;
	public TouchDelegate touchEndEvent;

	public static TouchModel instance { get; private set; }

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			TouchDelegate touchEvent = null;

			switch (touch.phase)
			{
				case TouchPhase.Began:
					touchEvent = touchBeginEvent;
					break;

				case TouchPhase.Moved:
				case TouchPhase.Stationary:
					touchEvent = touchMoveEvent;
					break;

				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					touchEvent = touchEndEvent;
					break;
			}

			if (touchEvent != null)
			{
				touchEvent(i, touch.position);
			}
		}
	}

	public Vector3 GetWorldPosition(int touchIndex, Camera camera)
	{
		return camera.ScreenToWorldPoint(Input.GetTouch(touchIndex).position);
	}
}
