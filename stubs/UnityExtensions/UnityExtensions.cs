// Stand-in for the studio's Unity extensions: the localized label, the inspector attribute and serializable events.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UnityExtensions
{
    public class LocalizedLabel : TextLabel
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ReadOnlyInInspectorAttribute : Attribute
    {
    }
}

namespace UnityExtensions.Events
{
    [Serializable]
    public class StringEvent : UnityEvent<string>
    {
    }

    [Serializable]
    public class SpriteEvent : UnityEvent<Sprite>
    {
    }
}
