using UnityEngine;

/// <summary>
/// Run direction flipping, walk direction flipping, it's all the same to me. This script extends the ReversablePath abstract class. 
/// This script uses the PathingLinker class to flip the direction of two objects when one collides with a Zone (trigger).
/// </summary>
[RequireComponent(typeof(PathingLinker))]
public class FlipPathDirectionLink : ReversablePath
{
	PathingLinker linker;
	Component initialDirection;
	// Use this for initialization
	void Start () 
	{
		linker = GetComponent<PathingLinker>();
		// Looked up by name. A non-null result marks an object whose ReversePath works on velocity
		// instead of pathing.
		initialDirection = gameObject.GetComponent("InitialDirectionScript");
	}

    void OnCollisionEnter(Collision obj)
    {
        // Any collider whose name starts with "Zone" reverses the path.
        if (obj.gameObject.name.StartsWith("Zone"))
        {
            ReversePath();
        }
    }
    public override void ReversePath()
    {
        if (linker != null && linker.link != null)
        {
            Pathing pathing = linker.link.GetComponent<Pathing>();

            if (pathing != null)
            {
                // When TempDirection already equals dir, nothing flips. Otherwise TempDirection
                // becomes the opposite of dir, so dir 1 gives -1.
                if (pathing.TempDirection != pathing.dir)
                {
                    pathing.TempDirection = -pathing.dir;
                    pathing.ChangeDirection();
                }
            }
            // Forwards the event so the linked object's own ReversablePath scripts react too.
            linker.link.SendMessage("ReversePath",SendMessageOptions.DontRequireReceiver);

        }
        else if (initialDirection != null) // Fly objects
        {
            // Reverses the velocity and adds up to ±5 on x and y. (3, 0) becomes anywhere from
            // (-8, -5) to (2, 5). This requires a rigidbody.
            Vector3 velocity = -gameObject.rigidbody.velocity;
            velocity.x += Random.Range(-5.0f,5.0f);
            velocity.y += Random.Range(-5.0f,5.0f);
            gameObject.rigidbody.velocity = velocity;
           
        }
    }

    public override void UnReversePath()
	{
        if (linker != null && linker.link != null)
        {
            Pathing pathing = linker.link.GetComponent<Pathing>();
            if (pathing != null)
            {
                // 0 differs from any nonzero dir, so the next ReversePath can flip again.
                pathing.TempDirection = 0;
            }
            linker.link.SendMessage("UnReversePath", SendMessageOptions.DontRequireReceiver);
        }
	}
	
}
