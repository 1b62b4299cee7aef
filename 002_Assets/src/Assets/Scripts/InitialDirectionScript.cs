using UnityEngine;

/// <summary>
/// The launch of a flying object, set in the editor with its InitialRotateScaleGizmo: when a run starts the
/// object is sent off at rotation (degrees) with the speed magnitude.
/// </summary>
public class InitialDirectionScript : MonoBehaviour
{
    public float magnitude;
    public float rotation;

    private InitToolbar initToolbar;
    private bool wasPlaying = false;

    void Start()
    {
        GameObject gameScene = GameObject.Find("GameScene");
        if (gameScene != null)
        {
            initToolbar = gameScene.GetComponent<InitToolbar>();
        }
    }

    void Update()
    {
        if (initToolbar == null)
        {
            return;
        }

        bool playing = initToolbar.playMode;
        if (playing && !wasPlaying && rigidbody != null)
        {
            Quaternion direction = Quaternion.AngleAxis(rotation, Vector3.forward);
            rigidbody.velocity = direction * new Vector3(magnitude, 0, 0);
        }
        wasPlaying = playing;
    }

    // the gizmo of this object starts from the stored launch
    void InitInitialRotateScaleGizmo(InitialRotateScaleGizmo gizmo)
    {
        gizmo.baseRotation = rotation;
        gizmo.ratio = magnitude;
    }
}
