using UnityEngine;
/// <summary>
/// This script has two functions. When the ShowStunEffect function is called then an stun effect object is instantiated above whatever
/// object this gets attached to. When the HideStunEffect function is called then the stun effect instantiated by the other function is destroyed.
/// </summary>
public class StunEffect : MonoBehaviour
{
    public GameObject stunEffectPrefab;
    private GameObject stunEffect;
    private bool effectActive = false;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Private; reached only through SendMessage, as the Deactivate scripts do.
    /// </summary>
    void ShowStunEffect()
    {
        // The flag keeps at most one effect alive per object and makes repeated calls harmless.
        if (!effectActive)
        {
            effectActive = true;
            float x = gameObject.transform.position.x;
            // Sits 0.4 of the local y scale above centre, so a scale of 2 puts it 0.8 up. Parent
            // scale is ignored, and z is fixed at 2.
            float y = gameObject.transform.position.y + gameObject.transform.localScale.y * 0.4f;
            Vector3 pos = new Vector3(x, y, 2);
            stunEffect = Instantiate(stunEffectPrefab, pos, gameObject.transform.rotation) as GameObject;
        }
    }

    void HideStunEffect()
    {
        if (effectActive)
        {
            effectActive = false;
            Destroy(stunEffect);
        }
    }
}
