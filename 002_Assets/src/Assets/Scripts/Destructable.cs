using UnityEngine;

/// <summary>
/// Any object that needs to observe a "destruct" event by the destructable ability should extend this class and override the abstract
/// methods, which are called when destruct is activated and unactivated successively.
/// 
/// Example: when some objects are destructed, they are made invisible or previously inactive ones are activated
/// </summary>
public abstract class Destructable : MonoBehaviour
{
    public bool IsDestructed { get; private set; }

    /// <summary>
    /// OnDestruct runs only on the first call; repeated calls just keep the flag set.
    /// </summary>
    public void Destruct()
    {
        if (!IsDestructed)
        {
            OnDestruct();
        }

        IsDestructed = true;
    }

    /// <summary>
    /// Unguarded: OnUnDestruct runs on every call, even when the object was never destructed.
    /// </summary>
    public void UnDestruct()
    {
        OnUnDestruct();
        IsDestructed = false;
    }

    protected abstract void OnDestruct();
    protected abstract void OnUnDestruct();
}
