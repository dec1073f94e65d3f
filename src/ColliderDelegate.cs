/*
 * Relays Unity's trigger and collision messages for this object to delegate fields, so another
 * component can react to this object's colliders; a message is dropped when no handler is
 * attached.
 */
using UnityEngine;

public class ColliderDelegate : MonoBehaviour 
{
	public delegate void OnTriggerDelegate(Collider collider);
	/// <summary>
	/// These are plain delegate fields, so assigning with = replaces any earlier subscribers.
	/// </summary>
	public OnTriggerDelegate onTriggerEnter;
	public OnTriggerDelegate onTriggerStay;
	public OnTriggerDelegate onTriggerExit;

	public delegate void OnCollisionDelegate(Collision collision);
	public OnCollisionDelegate onCollisionEnter;
	public OnCollisionDelegate onCollisionStay;
	public OnCollisionDelegate onCollisionExit;
	
	void OnTriggerEnter(Collider collider)
	{
		if (onTriggerEnter != null)
		{
			onTriggerEnter(collider);
		}
	}
	
	void OnTriggerStay(Collider collider)
	{
		if (onTriggerStay != null)
		{
			onTriggerStay(collider);
		}
	}
	
	void OnTriggerExit(Collider collider)
	{
		if (onTriggerExit != null)
		{
			onTriggerExit(collider);
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if (onCollisionEnter != null)
		{
			onCollisionEnter(collision);
		}
	}
	
	void OnCollisionStay(Collision collision)
	{
		if (onCollisionStay != null)
		{
			onCollisionStay(collision);
		}
	}
	
	void OnCollisionExit(Collision collision)
	{
		if (onCollisionExit != null)
		{
			onCollisionExit(collision);
		}
	}
}
