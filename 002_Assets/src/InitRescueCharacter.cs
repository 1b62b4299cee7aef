/*
 * Dresses a rescue capsule for a location. SetRescueCharacter picks either a character or a book,
 * and the Rescue methods swap the capsule texture and the Head, Body and Feet child textures to
 * match. For a pack at index 1 to 5 of the profile's pack list, the character is the next one to
 * unlock from InitWin, and the lair shows the book. For other packs the location name maps to a
 * fixed character. ToogleChildren shows or hides the figure's parts and front bubbles.
 */
using UnityEngine;
using ZalvaZo;

public class InitRescueCharacter : MonoBehaviour {
	
	public Texture2D capsule;
	public Texture2D book;
	
	/// <summary>
	/// Each array holds the head, body and feet textures at indexes 0, 1 and 2.
	/// </summary>
	public Texture2D[] bundi = new Texture2D[3];
	public Texture2D[] deevah = new Texture2D[3];
	public Texture2D[] djane = new Texture2D[3];
	public Texture2D[] martia = new Texture2D[3];
	public Texture2D[] meana = new Texture2D[3];
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public void SetRescueCharacter(string locationName) {
		// With no active pack nothing changes, leaving the capsule as it was.
		if(MenuManager.Instance.ActivePack != null) {
			// IndexOf gives -1 if the pack is not in the profile, which falls through to the
			// location mapping below.
			int index = MenuManager.Instance.profiles.currentProfile.packs.IndexOf(MenuManager.Instance.ActivePack);
			if(index >= 1 && index <= 5) {
				if(!locationName.Equals("lair")) {
					// Only the item's name is compared, against each character's enum string.
					PurchaseItemData purchaseItem = InitWin.GetNextCharacterToUnlock(MenuManager.Instance.ActivePack);
					// With no character left to unlock, or a name matching none below, the capsule
					// is left unchanged.
					if(purchaseItem != null) {
						if(purchaseItem.Name.Equals(Character.Bundi.ToString())) {
							RescueBundi();
						} else if(purchaseItem.Name.Equals(Character.Deevah.ToString())) {
							RescueDeevah();
						} else if(purchaseItem.Name.Equals(Character.Djane.ToString())) {
							RescueDjane();
						} else if(purchaseItem.Name.Equals(Character.Martia.ToString())) {
							RescueMartia();
						} else if(purchaseItem.Name.Equals(Character.Meana.ToString())) {
							RescueMeana();
						}
					}
				} else {
					RescueBook();
				}
			} else {
				// Fixed mapping, e.g. gym shows Deevah; an unknown location leaves the capsule
				// unchanged.
				if(locationName.Equals("hallway")) {
					RescueBundi();
				} else if(locationName.Equals("gym")) {
					RescueDeevah();
				} else if(locationName.Equals("cafeteria")) {
					RescueDjane();
				} else if(locationName.Equals("outdoor")) {
					RescueMartia();
				} else if(locationName.Equals("lair")) {
					RescueMeana();
				}
			}
		}
	}

	void RescueBundi() {
		// Shows head, body, feet and bubbles before texturing them, since RescueBook hides them.
		ToogleChildren(true);

		// Capsule
		renderer.material.mainTexture = capsule;
		
		// Head	
		GameObject child = (GameObject)gameObject.transform.FindChild("Head").gameObject;
		child.renderer.material.mainTexture = bundi[0];
		
		// Body
		child = (GameObject)gameObject.transform.FindChild("Body").gameObject;
		child.renderer.material.mainTexture = bundi[1];
		
		// Feet
		child = (GameObject)gameObject.transform.FindChild("Feet").gameObject;
		child.renderer.material.mainTexture = bundi[2];
	}
	
	void RescueDeevah() {
		ToogleChildren(true);

		// Capsule
		renderer.material.mainTexture = capsule;
		
		// Head
		GameObject child = (GameObject)gameObject.transform.FindChild("Head").gameObject;
		child.renderer.material.mainTexture = deevah[0];
		child.renderer.enabled = true;
		
		// Body
		child = (GameObject)gameObject.transform.FindChild("Body").gameObject;
		child.renderer.material.mainTexture = deevah[1];
		child.renderer.enabled = true;
		
		// Feet
		child = (GameObject)gameObject.transform.FindChild("Feet").gameObject;
		child.renderer.material.mainTexture = deevah[2];
		child.renderer.enabled = true;
	}
	
	void RescueDjane() {
		ToogleChildren(true);

		// Capsule
		renderer.material.mainTexture = capsule;
		
		// Head
		GameObject child = (GameObject)gameObject.transform.FindChild("Head").gameObject;
		child.renderer.material.mainTexture = djane[0];
		
		// Body
		child = (GameObject)gameObject.transform.FindChild("Body").gameObject;
		child.renderer.material.mainTexture = djane[1];
		
		// Feet
		child = (GameObject)gameObject.transform.FindChild("Feet").gameObject;
		child.renderer.material.mainTexture = djane[2];
	}
	
	void RescueMartia() {
		ToogleChildren(true);

		// Capsule
		renderer.material.mainTexture = capsule;
		
		// Head
		GameObject child = (GameObject)gameObject.transform.FindChild("Head").gameObject;
		child.renderer.material.mainTexture = martia[0];
		
		// Body
		child = (GameObject)gameObject.transform.FindChild("Body").gameObject;
		child.renderer.material.mainTexture = martia[1];
		
		// Feet
		child = (GameObject)gameObject.transform.FindChild("Feet").gameObject;
		child.renderer.material.mainTexture = martia[2];		
	}
	
	void RescueMeana() {
		ToogleChildren(true);
		
		// Capsule
		renderer.material.mainTexture = capsule;
		
		// Head
		GameObject child = (GameObject)gameObject.transform.FindChild("Head").gameObject;
		child.renderer.material.mainTexture = meana[0];
		
		// Body
		child = (GameObject)gameObject.transform.FindChild("Body").gameObject;
		child.renderer.material.mainTexture = meana[1];
		
		// Feet
		child = (GameObject)gameObject.transform.FindChild("Feet").gameObject;
		child.renderer.material.mainTexture = meana[2];
	}
	
	void RescueBook() {
		// Hides the figure and bubbles so only the capsule, retextured as a book, shows.
		ToogleChildren(false);

		// Blue Book
		renderer.material.mainTexture = book;
	}
	
	void ToogleChildren(bool state) {
		// Each named child must exist, since the lookup result is dereferenced directly.
		GameObject child = (GameObject)gameObject.transform.FindChild("Head").gameObject;
		child.renderer.enabled = state;
		
		child = (GameObject)gameObject.transform.FindChild("Body").gameObject;
		child.renderer.enabled = state;
		
		child = (GameObject)gameObject.transform.FindChild("Feet").gameObject;
		child.renderer.enabled = state;
		
		child = (GameObject)gameObject.transform.FindChild("Front Bubbles").gameObject;
		child.renderer.enabled = state;
	}
}
