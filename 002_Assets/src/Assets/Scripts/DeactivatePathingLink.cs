using UnityEngine;

/// <summary>
/// Another deactivate pathing (surprise!). By extending the Stunnable class, this script can be affected by the Stun power and can be Stunned and Unstunned.
/// This class uses a PathingLink and can be used to deactivate pathing on two objects at the same time.
/// </summary>
[RequireComponent(typeof(PathingLinker))]
public class DeactivatePathingLink : Stunnable
{
	PathingLinker linker;
	// Use this for initialization
	void Start () 
	{
		linker = GetComponent<PathingLinker>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    public override void Stun()
    {
        // Stuns the linked object, not this one. Without a link nothing happens and IsStunned
        // stays false, so a later call tries again.
        if (!IsStunned && linker != null && linker.link != null)
		{  
			
			// With no options, SendMessage requires a receiver, so the link must have a component
			// with a Stun method.
			linker.link.SendMessage("Stun");
                IsStunned = true;
            
            SendMessage("ShowStunEffect", SendMessageOptions.DontRequireReceiver);
        }
    }

    public override void UnStun()
    {
        if (IsStunned && linker != null && linker.link != null)
		{  
			
			linker.link.SendMessage("UnStun");
                IsStunned = false;
            
            SendMessage("HideStunEffect", SendMessageOptions.DontRequireReceiver);
        }
    }
}
