/*
 * Slides a pair of doors open or closed, mirrored about x = 0. Awake publishes the component
 * through instance. The doorsOpen flag makes repeated calls in the same direction do nothing.
 * Closing also plays a slam sound partway through the movement.
 */
using UnityEngine;
using System.Collections;

public class DoorScript : MonoBehaviour 
{
    /// <summary>
    /// Awake assigns this, so the most recently awakened DoorScript wins.
    /// </summary>
    public static DoorScript instance { get; private set; }

    public GameObject leftDoor;
    public GameObject rightDoor;

    public bool doorsOpen { get; private set; }

    /// <summary>
    /// The left door uses the negated x, so the doors mirror each other. Example: when open, the
    /// left door goes to (-9.6, 1, 0) and the right door to (9.6, 1, 0).
    /// </summary>
    private Vector3 doorOutPos = new Vector3(9.6f, 0, 0);
    private Vector3 doorInPos = new Vector3(4.35f, 0, 0);
    private Vector3 verticalAdjustment = new Vector3(0f, 1f, 0f);

    private float timeToMove = 0.3f;

    void Awake()
    {
        instance = this;
        doorsOpen = false;
    }

    public void OpenDoors()
    {
        if (!doorsOpen)
        {
            GHTool.MoveTo (leftDoor, -doorOutPos + verticalAdjustment, timeToMove, 0, EZAnimation.EASING_TYPE.BackIn);
            GHTool.MoveTo (rightDoor, doorOutPos + verticalAdjustment, timeToMove, 0, EZAnimation.EASING_TYPE.BackIn);
            doorsOpen = true;
        }
    }

    public void CloseDoors()
    {
        if (doorsOpen)
        {
            GHTool.MoveTo (leftDoor, -doorInPos + verticalAdjustment, timeToMove, 0, EZAnimation.EASING_TYPE.BackOut);
            GHTool.MoveTo (rightDoor, doorInPos + verticalAdjustment, timeToMove, 0, EZAnimation.EASING_TYPE.BackOut);
            StartCoroutine(PlayCloseDoorSound());

            // The flag flips as soon as the tween starts, so OpenDoors can start reopening before
            // the close has finished.
            doorsOpen = false;
        }
    }

    private IEnumerator PlayCloseDoorSound()
    {
        // Waits 0.3 - 0.15 = 0.15 s, so the slam plays halfway through the close.
        yield return new WaitForSeconds(timeToMove - 0.15f);
        AudioManager.instance.PlaySound(SoundClip.DoorSlam);

    }
}
