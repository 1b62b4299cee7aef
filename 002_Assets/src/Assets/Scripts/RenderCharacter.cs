/*
 * Picks and applies the head, body and feet textures of a character every frame. SetAnimationState
 * turns the rigidbody's 2D velocity into a heading in degrees and combines it with jump, collision
 * and ability flags, which are set by messages and collision callbacks. From these it chooses a
 * ZalvaZo.State for each part and whether to mirror. The Set*Texture methods read this account's
 * saved part choice from PlayerPrefs, look up the texture for the state in TextureManager and
 * assign it to the Head, Body or Feet child. The static getters are shared lookups that fall back
 * to the recovery set when a state has no texture.
 */
using UnityEngine;
using System.Collections;

public class RenderCharacter : MonoBehaviour {

	public float timePerAnimationFrame = 0.2f;
	/// <summary>
	/// At or below this speed, while a collision is flagged, SetAnimationState returns early, so
	/// the states and the mirroring from the previous frame stay as they were.
	/// </summary>
	public float magnitudeThreshold = 3;
	/// <summary>
	/// Seconds per ability frame for each head. It is indexed by the head index from
	/// GetCurrentValue, so it needs an entry at each index that can be selected (0 to 4).
	/// </summary>
	public float[] timePerAnimationFrameHead;
	/// <summary>
	/// Per head index, chooses whether the ability animation wraps back to its first frame or holds
	/// on its last.
	/// </summary>
	public bool[] loopActiveAnim;

	private bool isCollision = false;
	private bool isAbilityActive = false;
	private bool isJumping = false;
	/// <summary>
	/// These are static and shared by every instance, because the static GetActiveAbilityTexture
	/// advances them. They hold the current ability frame and the Time.fixedTime at which it last
	/// advanced.
	/// </summary>
	private static int activeTextureIndex = 0;
	private static float activeTextureTime = 0;
	private int accountId = 0;
	
	private GameObject collisionObject = null;

	private ZalvaZo.State headState = ZalvaZo.State.Recovery;
	private ZalvaZo.State bodyState = ZalvaZo.State.Recovery;
	private ZalvaZo.State feetState = ZalvaZo.State.Recovery;

	/// <summary>
	/// Horizontal texture scale. A value of -1 or 1 mirrors the part textures by heading, with the
	/// vertical scale kept at -1.
	/// </summary>
	private int flipped = -1;

	void Start () {

		// Read once. A profile change after Start is not seen by this component.
		accountId = MenuManager.Instance.profiles.currentProfile.accountId;

		// The state is computed before the textures, because each texture lookup depends on the
		// part states and on flipped.
		SetAnimationState();

		SetHeadTexture();
		SetBodyTexture();
		SetFeetTexture();

	}

	void Update () {

		SetAnimationState();

		SetHeadTexture();
		SetBodyTexture();
		SetFeetTexture();
		
	}

	/// <summary>
	/// Any contact flags an impact for one second. Each contact starts its own timer, and the first
	/// timer to finish clears the flag, even if a later contact is still counting.
	/// </summary>
	void OnCollisionEnter(Collision collision) {

		isCollision = true;
		collisionObject = collision.gameObject;

		StartCoroutine(ImpactCoroutine(1f));
		
	}

	void OnCollisionExit(Collision collision) {
		
		collisionObject = null;

	}

	/// <summary>
	/// Restarts the ability animation at frame 0. The counters are static, so this restarts it for
	/// every instance.
	/// </summary>
	void OnAnimationEntered() {

		activeTextureIndex = 0;
		activeTextureTime = Time.fixedTime;
		isAbilityActive = true;

	}

	void OnAbilityStayed() {

		isAbilityActive = true;

	}

	void OnAbilityExited() {

		isAbilityActive = false;

	}

	/// <summary>
	/// The jump flag clears after half a second or on OnJumpExited, whichever comes first.
	/// </summary>
	void OnJumpEntered() {

		isJumping = true;

		StartCoroutine(JumpCoroutine(.5f));

	}

	void OnJumpExited() {

		isJumping = false;

	}



	void SetAnimationState() {
		
		float direction = 0;

		if(rigidbody != null) {
			// Only x and y count, so depth motion never changes the heading.
			Vector2 velocity = new Vector2(rigidbody.velocity.x, rigidbody.velocity.y);
			float magnitude = velocity.magnitude;
			velocity.Normalize();

			if(magnitude <= magnitudeThreshold && isCollision)
				return;

			//Normalize it
			velocity.Normalize();

			// The reference direction is +x, so headings are measured counterclockwise from the
			// right.
			Vector2 zAxis = new Vector3(1, 0);

			//Perform the dot product on the two vectors
			float val = Vector2.Dot(velocity, zAxis);

			// Perform the cos inverse of the value
			float angle = Mathf.Acos(val);

			// The sign of the 2D cross product separates upward from downward motion. Velocity
			// (0,1) gives acos 0 = 90 with sign +1, so 90. Velocity (0,-1) gives -90, which
			// becomes 270 below. For (-1,0) the cross is 0 and Mathf.Sign returns 1, giving 180.
			float cross = Mathf.Sign(zAxis.x * velocity.y - zAxis.y * velocity.x);
			direction = Mathf.RoundToInt(angle * Mathf.Rad2Deg * cross);

			if(direction < 0) {
				direction = 360 + direction;
			}

			// A zero velocity stays zero after Normalize, and acos of its dot product would read
			// 90. This forces it to 0 instead.
			if(velocity.magnitude == 0) {
				direction = 0;
			}
		}

		flipped = -1;

		// Headings from about 93 to 271 degrees give 1, the other value of the texture scale. For
		// example, 180 gives 1 and 300 gives -1.
		if(direction > 92 && direction < 272) {
			flipped = 1;
		}

		// Jump outranks impact, and impact outranks the heading. The ability check below overrides
		// only the head.
		if(isJumping) {
			headState = ZalvaZo.State.Jump;
			bodyState = ZalvaZo.State.Jump;
			feetState = ZalvaZo.State.Jump;
		}else if(isCollision) {
			headState = ZalvaZo.State.Impact;
			bodyState = ZalvaZo.State.Impact;
			feetState = ZalvaZo.State.Impact;
		}else {
			headState = ZalvaZo.State.Recovery;
			bodyState = ZalvaZo.State.Recovery;
			feetState = ZalvaZo.State.Recovery;

			// The heading bands are: 10–80 and 100–170 give Ascending, 80–100 and 260–280 give
			// Apex, and 190–260 and 280–350 give Descending. The rest (0–10, 170–190, 350–360)
			// also give Apex. For example, 45 gives Ascending, 180 gives Apex and 300 gives
			// Descending.
			if(direction >= 10 && direction < 80 || direction >= 100 && direction < 170) {
				headState = ZalvaZo.State.Ascending;
				bodyState = ZalvaZo.State.Ascending;
				feetState = ZalvaZo.State.Ascending;
			}else if(direction >= 80 && direction < 100 || direction >= 260 && direction < 280) {
				headState = ZalvaZo.State.Apex;
				bodyState = ZalvaZo.State.Apex;
				feetState = ZalvaZo.State.Apex;
			}else if(direction >= 190 && direction < 260 || direction >= 280 && direction < 350) {
				headState = ZalvaZo.State.Descending;
				bodyState = ZalvaZo.State.Descending;
				feetState = ZalvaZo.State.Descending;
			}else {
				headState = ZalvaZo.State.Apex;
				bodyState = ZalvaZo.State.Apex;
				feetState = ZalvaZo.State.Apex;
			}
		}

		// Applies even while jumping or in impact, so only the head ever shows the Ability state.
		if(isAbilityActive) {
			headState = ZalvaZo.State.Ability;
		}
		
	}

	void SetHeadTexture() {
		int index = GetCurrentValue(accountId, "CurrentHead");
		// The saved head index also selects this head's loop flag and frame time, so both arrays
		// must cover it.
		bool loop = loopActiveAnim[index];
		Texture2D texture = GetHeadTexture(headState, index, loop, timePerAnimationFrameHead[index]);
		
		GameObject head = gameObject.transform.FindChild("Head").gameObject;
		head.renderer.material.mainTexture = texture;
		// The texture is scaled by -1 vertically, and the x sign mirrors it by heading. The body
		// and feet use the same scale.
		head.renderer.material.mainTextureScale = new Vector2(flipped, -1);
		
	}

	/// <summary>
	/// With a frame time of 0, the Ability animation advances on each call in which Time.fixedTime
	/// has moved, and it holds on its last frame.
	/// </summary>
	public static Texture2D GetHeadTexture(ZalvaZo.State state, int selectedHead) {
		return GetHeadTexture(state, selectedHead, false, 0);
	}

	/// <summary>
	/// An unlisted state, or an empty slot, falls back to the recovery head of the same index. This
	/// includes an Ability lookup that finds no frames.
	/// </summary>
	public static Texture2D GetHeadTexture(ZalvaZo.State state, int selectedHead, bool loop, float timePerAnimationFrame) {

		Texture2D texture = null;

		switch(state) {
		case ZalvaZo.State.Ability: texture = GetActiveAbilityTexture(selectedHead, loop, timePerAnimationFrame); break;
		case ZalvaZo.State.Jump: texture = TextureManager.Instance.jumpHead[selectedHead]; break;
		case ZalvaZo.State.Ascending: texture = TextureManager.Instance.ascendingHead[selectedHead]; break;
		case ZalvaZo.State.Apex: texture = TextureManager.Instance.apexHead[selectedHead]; break;
		case ZalvaZo.State.Descending: texture = TextureManager.Instance.descendingHead[selectedHead]; break;
		case ZalvaZo.State.Impact: texture = TextureManager.Instance.impactHead[selectedHead]; break;
		case ZalvaZo.State.Recovery: texture = TextureManager.Instance.recoveryHead[selectedHead]; break;
		case ZalvaZo.State.Front: texture = TextureManager.Instance.frontHead[selectedHead]; break;
		case ZalvaZo.State.Cheer: texture = TextureManager.Instance.cheerHead[selectedHead]; break;
		}

		if(texture == null) {
			texture = TextureManager.Instance.recoveryHead[selectedHead];
		}

		return texture;

	}

	/// <summary>
	/// Ability has no case here, so it returns the recovery array.
	/// </summary>
	public static Texture2D[] GetHeadTextures(ZalvaZo.State state) {

		Texture2D[] textures = null;

		switch(state) {
		case ZalvaZo.State.Jump: textures = TextureManager.Instance.jumpHead; break;
		case ZalvaZo.State.Ascending: textures = TextureManager.Instance.ascendingHead; break;
		case ZalvaZo.State.Apex: textures = TextureManager.Instance.apexHead; break;
		case ZalvaZo.State.Descending: textures = TextureManager.Instance.descendingHead; break;
		case ZalvaZo.State.Impact: textures = TextureManager.Instance.impactHead; break;
		case ZalvaZo.State.Recovery: textures = TextureManager.Instance.recoveryHead; break;
		case ZalvaZo.State.Front: textures = TextureManager.Instance.frontHead; break;
		case ZalvaZo.State.Cheer: textures = TextureManager.Instance.cheerHead; break;
		}

		if(textures == null) {
			textures = TextureManager.Instance.recoveryHead;
		}
		
		return textures;

	}

	void SetBodyTexture() {
		
		int index = GetCurrentValue(accountId, "CurrentBody");
		Texture2D texture = GetBodyTexture(bodyState, index);
		
		GameObject body = gameObject.transform.FindChild("Body").gameObject;
		body.renderer.material.mainTexture = texture;
		body.renderer.material.mainTextureScale = new Vector2(flipped, -1);
		
	}

	/// <summary>
	/// Ability and any other unlisted state fall back to the recovery body of the same index.
	/// </summary>
	public static Texture2D GetBodyTexture(ZalvaZo.State state, int selectedBody) {
		
		Texture2D texture = null;

		switch(state) {
		case ZalvaZo.State.Jump: texture = TextureManager.Instance.jumpBody[selectedBody]; break;
		case ZalvaZo.State.Ascending: texture = TextureManager.Instance.ascendingBody[selectedBody]; break;
		case ZalvaZo.State.Apex: texture = TextureManager.Instance.apexBody[selectedBody]; break;
		case ZalvaZo.State.Descending: texture = TextureManager.Instance.descendingBody[selectedBody]; break;
		case ZalvaZo.State.Impact: texture = TextureManager.Instance.impactBody[selectedBody]; break;
		case ZalvaZo.State.Recovery: texture = TextureManager.Instance.recoveryBody[selectedBody]; break;
		case ZalvaZo.State.Front: texture = TextureManager.Instance.frontBody[selectedBody]; break;
		case ZalvaZo.State.Cheer: texture = TextureManager.Instance.cheerBody[selectedBody]; break;
		}

		if(texture == null) {
			texture = TextureManager.Instance.recoveryBody[selectedBody];
		}
		
		return texture;
		
	}

	public static Texture2D[] GetBodyTextures(ZalvaZo.State state) {
		
		Texture2D[] textures = null;

		switch(state) {
		case ZalvaZo.State.Jump: textures = TextureManager.Instance.jumpBody; break;
		case ZalvaZo.State.Ascending: textures = TextureManager.Instance.ascendingBody; break;
		case ZalvaZo.State.Apex: textures = TextureManager.Instance.apexBody; break;
		case ZalvaZo.State.Descending: textures = TextureManager.Instance.descendingBody; break;
		case ZalvaZo.State.Impact: textures = TextureManager.Instance.impactBody; break;
		case ZalvaZo.State.Recovery: textures = TextureManager.Instance.recoveryBody; break;
		case ZalvaZo.State.Front: textures = TextureManager.Instance.frontBody; break;
		case ZalvaZo.State.Cheer: textures = TextureManager.Instance.cheerBody; break;
		}

		if(textures == null) {
			textures = TextureManager.Instance.recoveryBody;
		}
		
		return textures;
		
	}

	void SetFeetTexture() {
		
		int index = GetCurrentValue(accountId, "CurrentFoot");
		Texture2D texture = GetFeetTexture(feetState, index);
		
		GameObject feet = gameObject.transform.FindChild("Feet").gameObject;
		feet.renderer.material.mainTexture = texture;
		feet.renderer.material.mainTextureScale = new Vector2(flipped, -1);
		
	}

	/// <summary>
	/// Ability and any other unlisted state fall back to the recovery feet of the same index.
	/// </summary>
	public static Texture2D GetFeetTexture(ZalvaZo.State state, int selectedFeet) {

		Texture2D texture = null;

		switch(state) {
		case ZalvaZo.State.Jump: texture = TextureManager.Instance.jumpFeet[selectedFeet]; break;
		case ZalvaZo.State.Ascending: texture = TextureManager.Instance.ascendingFeet[selectedFeet]; break;
		case ZalvaZo.State.Apex: texture = TextureManager.Instance.apexFeet[selectedFeet]; break;
		case ZalvaZo.State.Descending: texture = TextureManager.Instance.descendingFeet[selectedFeet]; break;
		case ZalvaZo.State.Impact: texture = TextureManager.Instance.impactFeet[selectedFeet]; break;
		case ZalvaZo.State.Recovery: texture = TextureManager.Instance.recoveryFeet[selectedFeet]; break;
		case ZalvaZo.State.Front: texture = TextureManager.Instance.frontFeet[selectedFeet]; break;
		case ZalvaZo.State.Cheer: texture = TextureManager.Instance.cheerFeet[selectedFeet]; break;
		}

		if(texture == null) {
			texture = TextureManager.Instance.recoveryFeet[selectedFeet];
		}

		return texture;
		
	}

	public static Texture2D[] GetFeetTextures(ZalvaZo.State state) {
		
		Texture2D[] textures = null;

		switch(state) {
		case ZalvaZo.State.Jump: textures = TextureManager.Instance.jumpFeet; break;
		case ZalvaZo.State.Ascending: textures = TextureManager.Instance.ascendingFeet; break;
		case ZalvaZo.State.Apex: textures = TextureManager.Instance.apexFeet; break;
		case ZalvaZo.State.Descending: textures = TextureManager.Instance.descendingFeet; break;
		case ZalvaZo.State.Impact: textures = TextureManager.Instance.impactFeet; break;
		case ZalvaZo.State.Recovery: textures = TextureManager.Instance.recoveryFeet; break;
		case ZalvaZo.State.Front: textures = TextureManager.Instance.frontFeet; break;
		case ZalvaZo.State.Cheer: textures = TextureManager.Instance.cheerFeet; break;
		}

		if(textures == null) {
			textures = TextureManager.Instance.recoveryFeet;
		}

		return textures;
		
	}

	/// <summary>
	/// Head indexes 0 to 4 each select an ability frame array. Any other index yields zero frames
	/// and a null result. The method advances at most one frame per call, once more than
	/// timePerAnimationFrame has passed. With 4 frames, after frame 3 it returns to 0 when loop is
	/// set and stays at 3 when it is not.
	/// </summary>
	public static Texture2D GetActiveAbilityTexture(int index, bool loop, float timePerAnimationFrame) {

		int abilityFrames = 0;

		switch(index) {
		case 0: abilityFrames = TextureManager.Instance.abilityBundiHead.Length; break;
		case 1: abilityFrames = TextureManager.Instance.abilityDeevahHead.Length; break;
		case 2: abilityFrames = TextureManager.Instance.abilityDjaneHead.Length; break;
		case 3: abilityFrames = TextureManager.Instance.abilityMartiaHead.Length; break;
		case 4: abilityFrames = TextureManager.Instance.abilityMeanaHead.Length; break;
		}
		
		float timeElapsed = Time.fixedTime - activeTextureTime;

		if(timeElapsed > timePerAnimationFrame) {
			activeTextureTime = Time.fixedTime;
			activeTextureIndex++;
			
			// With zero frames and no looping, the index becomes -1. That is why the lookup below
			// checks the frame count first.
			if(activeTextureIndex > abilityFrames - 1) {
				if(loop) {
					activeTextureIndex = 0;
				}else {
					activeTextureIndex = abilityFrames - 1;
				}
			}
		}
		
		Texture2D abilityHead = null;
		
		if(abilityFrames > 0) {
			switch(index) {
			case 0: abilityHead = TextureManager.Instance.abilityBundiHead[activeTextureIndex]; break;
			case 1: abilityHead = TextureManager.Instance.abilityDeevahHead[activeTextureIndex]; break;
			case 2: abilityHead = TextureManager.Instance.abilityDjaneHead[activeTextureIndex]; break;
			case 3: abilityHead = TextureManager.Instance.abilityMartiaHead[activeTextureIndex]; break;
			case 4: abilityHead = TextureManager.Instance.abilityMeanaHead[activeTextureIndex]; break;
			}
		}

		return abilityHead;

	}

	/// <summary>
	/// Reads the key name plus the account id: for example, "CurrentHead" and account 7 give
	/// "CurrentHead7". An unset key defaults to Martia, index 3. A value that does not parse
	/// exactly (the match is case-sensitive) is logged and leaves Bundi, index 0. The result is
	/// always 0 to 4.
	/// </summary>
	public static int GetCurrentValue(int accountId, string name) {

		int index = 0;
		ZalvaZo.Character part = ZalvaZo.Character.Bundi;

		string temp = PlayerPrefs.GetString (name + accountId, ZalvaZo.Character.Martia.ToString());
		try{ 
			part = (ZalvaZo.Character)System.Enum.Parse (typeof( ZalvaZo.Character ), temp ); 
		}catch( System.ArgumentException ) {
			Debug.Log (temp + " is not a member of the Body enumeration.");
		}

		switch(part) {
		case ZalvaZo.Character.Bundi: index = 0; break;
		case ZalvaZo.Character.Deevah: index = 1; break;
		case ZalvaZo.Character.Djane: index = 2; break;
		case ZalvaZo.Character.Martia: index = 3; break;
		case ZalvaZo.Character.Meana: index = 4; break;
		}

		return index;

	}
	
	IEnumerator JumpCoroutine(float duration) {

		yield return new WaitForSeconds(duration);

		isJumping = false;

	}

	IEnumerator ImpactCoroutine(float duration) {
		
		yield return new WaitForSeconds(duration);
		
		isCollision = false;
		
	}
	
}
