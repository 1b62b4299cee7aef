using UnityEngine;

/// <summary>
/// Any object that needs to override behavior according to when a ReversePath event is fired should extend this class and override
/// the abstract methods.
/// 
/// Example: When run direction and walk direction are switched the FlipPathDirection class extends this class, declares an overriden method,
/// and at any time checks the IsReversed variable
/// </summary>
public abstract class ReversablePath : MonoBehaviour
{
    /// <summary>
    /// Freely settable; the base class does not tie it to ReversePath or UnReversePath.
    /// </summary>
    public bool IsReversed
    {
        get; set;
    }

    public abstract void ReversePath();

    public abstract void UnReversePath();

}
