using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Passes this object's physics contacts on as events, so a component elsewhere can handle them.
/// </summary>
public class CollisionEventMediator : MonoBehaviour
{
	[Serializable]
	public class CollisionEvent : UnityEvent<Collision2D>
	{
	}

	[Serializable]
	public class ColliderEvent : UnityEvent<Collider2D>
	{
	}

	public CollisionEvent OnEnter = new CollisionEvent();
	public ColliderEvent OnTriggerStay = new ColliderEvent();

	void OnCollisionEnter2D(Collision2D collision)
	{
		OnEnter.Invoke(collision);
	}

	void OnTriggerStay2D(Collider2D collider)
	{
		OnTriggerStay.Invoke(collider);
	}
}
