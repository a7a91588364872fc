/*
 * Describes a player-made beetle built from three part prefabs (body, head and wings), each chosen
 * by name from a folder under Resources. It round-trips to JSON with the keys name, body, head and
 * wings. Its Id is the [Made] prefix followed by the name. Instanstiate places a shared root
 * prefab, puts the body under it, and puts the head and wings under the body.
 */
using System;
using UnityEngine;
using Hive.Json;
using Object = UnityEngine.Object;



public class MadeBeetleItem : BeetleItem
{
    private const string ROOT_PATCH = "Prefabs/Beetles/Custom";
    private const string BUG_PATCH = ROOT_PATCH + "/BugRoot";
    public const string BODIES_PATCH = ROOT_PATCH + "/Bodies";
    public const string HEADS_PATCH = ROOT_PATCH + "/Heads";
    public const string WINGS_PATCH = ROOT_PATCH + "/Wings";
    public const string ID_PREFIX = "[Made]";

    private static GameObject _rootPrefab;

    public string BodyName = "none";
    public string HeadName = "none";
    public string WingsName = "none";

    public MadeBeetleItem(string body, string head, string wings, string name = null)
    {
        BodyName = body;
        HeadName = head;
        WingsName = wings;
        // A null name becomes empty, and Id then turns it into just [Made].
        Name = name == null ? string.Empty : name;
    }

    /// <summary>
    /// Reads the same four keys that Serialize writes; all of them must be present.
    /// </summary>
    public MadeBeetleItem(JsonObject o)
    {
        Name = o["name"].ToString();
        BodyName = o["body"].ToString();
        HeadName = o["head"].ToString();
        WingsName = o["wings"].ToString();
    }

    public override string LatinName
    {
        get { return string.Empty; }
    }

    public override string Id
    {
        get { return string.Format("{0}{1}", ID_PREFIX, Name); }
    }

    public JsonObject Serialize()
    {
        var j = new JsonObject();
        j.Add("name", Name);
        j.Add("body", BodyName);
        j.Add("head", HeadName);
        j.Add("wings", WingsName);
        return j;
    }

    private static GameObject RootPrefab
    {
        get
        {
            if (_rootPrefab == null)
            {
                // Loaded once and cached in a static field shared by all made beetles.
                _rootPrefab = Resources.Load<GameObject>(BUG_PATCH);
            }
            return _rootPrefab;
        }
    }

    public override GameObject Instanstiate(Transform parent)
    {
        GameObject result = Object.Instantiate(RootPrefab, parent);
        // An unnamed beetle takes its Id, [Made], as the object name.
        result.name = string.IsNullOrEmpty(Name) ? Id : Name;
        Transform resultTransform = result.transform;
        resultTransform.localPosition = Vector3.zero;
        resultTransform.localScale = Vector3.one;

        // Head and wings are parented to the body, not the root, so they follow the body's
        // transform.
        Transform parentForCustomParts = InstantiatePart(BODIES_PATCH + '/' + BodyName, "Body", resultTransform).transform;
        InstantiatePart(HEADS_PATCH + '/' + HeadName, "Head", parentForCustomParts);
        InstantiatePart(WINGS_PATCH + '/' + WingsName, "Wings", parentForCustomParts);

        return result;
    }

    private GameObject InstantiatePart(string patch, string goName, Transform parent)
    {
        // The path is the folder constant plus the part name, e.g.
        // Prefabs/Beetles/Custom/Heads/<HeadName>. A name with no prefab there leaves part null.
        GameObject part = Resources.Load<GameObject>(patch);
        GameObject result = Object.Instantiate(part, parent);
        result.name = goName;
        return result;
    }
}
