/*
 * Animates a tutorial demo: an object slides left, and when it reaches the start and end trigger
 * colliders it pauses for a second while a caption tells the player to touch and hold, then
 * release. After the end pause it jumps back to its starting x and z, keeping its current y, and
 * runs again; enabling the component restarts it.
 */
using UnityEngine;
using System.Collections;

public class BeatTutorialScript : MonoBehaviour 
{
	public ColliderDelegate startBeatCollider;
	public ColliderDelegate endBeatCollider;
	public SpriteText tutorialText;
	public GameObject objectToMove;
	
	private Vector3 moveSpeed = new Vector3(-1.3f, 0, 0);
	private Vector3 originalPosition = new Vector3();
	private bool shouldMove = true;
	
	private void Awake()
	{
		startBeatCollider.onTriggerEnter += StartBeatCollided;
		endBeatCollider.onTriggerEnter += EndBeatCollided;
		
		originalPosition = objectToMove.transform.position;
		tutorialText.Text = string.Empty;
	}
	
	private void Update()
	{
		if (shouldMove)
		{
			objectToMove.transform.position += moveSpeed * Time.deltaTime;
		}
	}
	
	private void OnEnable()
	{
		tutorialText.Text = string.Empty;
		
		// Only x and z come from the stored start, so the object's current y is kept.
		originalPosition.y = objectToMove.transform.position.y;
		objectToMove.transform.position = originalPosition;
		
		shouldMove = true;
	}
	
	private void StartBeatCollided(Collider collider)
	{
		// Reacts only when the collider that entered belongs to this object itself.
		if (collider.gameObject == gameObject)
		{
			tutorialText.Text = "Touch and hold";
			StartCoroutine("PauseBeforeHold");
		}
	}
	
	private void EndBeatCollided(Collider collider)
	{
		if (collider.gameObject == gameObject)
		{
			tutorialText.Text = "Release";
			StartCoroutine("PauseBeforeEnd");
		}
	}
	
	private IEnumerator PauseBeforeHold()
	{
		shouldMove = false;
		
		yield return new WaitForSeconds(1f);
		
		shouldMove = true;
		
		tutorialText.Text = "Create GROOVE LINES";
	}
	
	private IEnumerator PauseBeforeEnd()
	{
		shouldMove = false;
		
		yield return new WaitForSeconds(1f);
		
		originalPosition.y = objectToMove.transform.position.y;
		objectToMove.transform.position = originalPosition;

		shouldMove = true;
		
		tutorialText.Text = string.Empty;
	}
}
