/*
 * Destroys its whole GameObject destroyTime seconds after Start, using a coroutine.
 */
using UnityEngine;
using System.Collections;

public class DestroySoon : MonoBehaviour
{
	public float destroyTime = 1f;

    // Use this for initialization
	void Start()
	{
		StartCoroutine("DestroyMeSoon");
	}
	
	IEnumerator DestroyMeSoon()
	{
		yield return new WaitForSeconds(destroyTime);
		
		Destroy(gameObject);
	}
}
