/*
 * Abstract beetle item: subclasses supply Latin name, id, and a GameObject creator under a parent
 * transform.
 */
using UnityEngine;

public abstract class BeetleItem
{
    public string Name = string.Empty;
    public abstract string LatinName { get; }
    public abstract string Id { get; }
    public const string EmptyId = "none";
    public abstract GameObject Instanstiate(Transform parent);
}
