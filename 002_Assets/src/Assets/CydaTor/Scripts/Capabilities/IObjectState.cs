/*
 * A contract for saving, resuming and resetting an object's state, and no key is passed, unlike
 * the generic IObjectState.
 */
using UnityEngine;

public interface IObjectState
{
    void SaveObjectState();
    void ResumeObjectState();
    void ResetState();
}
