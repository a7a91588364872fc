/*
 * Serializable so the inspector can show and wire this Rigidbody2D event.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class RigidbodyEvent : UnityEvent<Rigidbody2D>
{

}
