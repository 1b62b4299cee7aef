using UnityEngine;

/// <summary>
/// Deactivate on destruct is a implementation of the Destructable object that disables scripts in the 
/// deactivateScripts array when this object is destroyed and re-enables any script that it deactivated when it is "undestructed"
/// </summary>
public class DeactivateOnDestruct : Destructable
{
    public MonoBehaviour[] deactivateScripts;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// An unset or empty array does nothing, but every entry in the array must be non-null.
    /// </summary>
    protected override void OnDestruct()
    {
        if (deactivateScripts != null && deactivateScripts.Length > 0)
        {
            foreach (MonoBehaviour script in deactivateScripts)
            {
                script.enabled = false;
            }
        }
    }

    /// <summary>
    /// Enables every listed script, including any that were already disabled before OnDestruct ran.
    /// </summary>
    protected override void OnUnDestruct()
    {
        if (deactivateScripts != null && deactivateScripts.Length > 0)
        {
            foreach (MonoBehaviour script in deactivateScripts)
            {
                script.enabled = true;
            }
        }
    }
}
