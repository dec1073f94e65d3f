/*
 * Makes this object bob in time with the music and shows a miss indicator when a beat is missed.
 * Start subscribes to two BeatsManager events and records the resting pose. Each beat starts
 * Bounce, which eases the body down and tilts the head, then eases both back. A missed beat shows
 * badImage and parks dancingCat off screen for 0.7 seconds. OnDestroy removes both handlers.
 */
using UnityEngine;
using System.Collections;

public class DancingCatScript : MonoBehaviour
{
    public tk2dSprite badImage;
    public GameObject dancingCat;
    public tk2dSprite headImage;

    /// <summary>
    /// dancingCat sits here during a miss. Afterwards it is put back at Vector3.zero, not at the
    /// position it had before.
    /// </summary>
    private Vector3 dancingOffScreen = new Vector3(-100, 0, 0);
    private Vector3 startPosition;
    private Vector3 toPosition;
    private Vector3 startRotation;
    private Vector3 toRotation;

    void Start()
    {
        BeatsManager.instance.onBeatHandler += OnBeat;
        BeatsManager.instance.onBeatMissedHandler += MissedBeat;

        startPosition = gameObject.transform.localPosition;
        // Targets are computed once from the pose at Start: 0.2 units lower and the head turned a
        // further -16 degrees about z.
        toPosition = startPosition + new Vector3(0, -0.2f, 0);
        startRotation = headImage.gameObject.transform.localRotation.eulerAngles;
        toRotation = startRotation + new Vector3(0, 0, -16);
    }

    void Update()
    {
    }
    
    void OnDestroy()
    {
        // Unsubscribing is skipped when BeatsManager.instance is null, so teardown does not
        // dereference it.
        if (BeatsManager.instance != null)
        {
            BeatsManager.instance.onBeatHandler -= OnBeat;
            BeatsManager.instance.onBeatMissedHandler -= MissedBeat;
        }
    }

    void OnBeat(int currentBeat, float timeUntilNextBeat)
    {
        StartCoroutine("Bounce");
    }

    public void MissedBeat()
    {
        StartCoroutine("MissedBeatEnum");
    }

    IEnumerator MissedBeatEnum()
    {
        badImage.gameObject.SetActive(true);
        dancingCat.transform.localPosition = dancingOffScreen;

        yield return new WaitForSeconds(0.7f);

        badImage.gameObject.SetActive(false);
        dancingCat.transform.localPosition = Vector3.zero;
    }

    IEnumerator Bounce()
    {
        // Example: if GetWaitTime returns 0.6, the dip takes 0.2 s, the wait is 0.2 s and the
        // return takes 0.2 s, so the last third of the beat is spent at rest.
        GHTool.MoveTo(gameObject, toPosition, BeatsManager.instance.GetWaitTime() / 3, 0, EZAnimation.EASING_TYPE.BackIn);
        GHTool.RotateTo(headImage.gameObject, toRotation, BeatsManager.instance.GetWaitTime() / 3, 0, EZAnimation.EASING_TYPE.BackIn);
        
        yield return new WaitForSeconds(BeatsManager.instance.GetWaitTime() / 3);
        
        GHTool.MoveTo(gameObject, startPosition, BeatsManager.instance.GetWaitTime() / 3, 0, EZAnimation.EASING_TYPE.BounceOut);
        GHTool.RotateTo(headImage.gameObject, startRotation, BeatsManager.instance.GetWaitTime() / 3, 0, EZAnimation.EASING_TYPE.BackIn);
    }
}
