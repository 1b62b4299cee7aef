/*
 * An empty MonoBehaviour whose Awake does nothing when it loads.
 */
using UnityEngine;

public class ReceiptValidatorScript : MonoBehaviour
{
	private void Awake()
	{
	}
}
