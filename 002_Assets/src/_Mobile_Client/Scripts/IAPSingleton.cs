using UnityEngine;

/// <summary>Keeps the app's InAppPurchaseScript (set in the scene) reachable from every menu and dialog.</summary>
public class IAPSingleton : MonoBehaviour
{
	public InAppPurchaseScript purchaseScript;

	private static IAPSingleton instance = null;

	public static IAPSingleton Instance
	{
		get { return instance; }
	}

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(this.gameObject);
			return;
		}

		instance = this;
		DontDestroyOnLoad(this.gameObject);
	}
}
