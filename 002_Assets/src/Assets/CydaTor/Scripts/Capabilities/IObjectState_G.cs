/*
 * A generic state contract where save and resume take a KeyType key to tell saved states apart,
 * while reset takes no key.
 */
using UnityEngine;

public interface IObjectState<KeyType>
{
	void SaveObjectState(KeyType key);
	void ResumeObjectState(KeyType key);
    void ResetState();
}
