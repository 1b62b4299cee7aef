/*
 * A Unity component whose only member is a public AudioClip field, and it has no behaviour of its
 * own.
 */
using UnityEngine;

public class SoundFX : MonoBehaviour {
	public AudioClip soundFX;
}
