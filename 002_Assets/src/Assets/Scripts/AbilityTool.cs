using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the tools whose ability works on the objects around them while the level runs (Stun).
/// InitLevel enables every ability tool when the run starts and InitToolbar disables them when it stops.
/// </summary>
public abstract class AbilityTool : MonoBehaviour, IAbilityTool
{
    // the tags of the objects the ability works on
    public string[] tags = new string[] { "Enemy", "Obstacle" };

    public abstract bool IsActive();

    public abstract void SetActive(bool active);

    protected List<GameObject> GetObjectsByTags()
    {
        List<GameObject> objects = new List<GameObject>();
        foreach (string tag in tags)
        {
            objects.AddRange(GameObject.FindGameObjectsWithTag(tag));
        }
        return objects;
    }
}
