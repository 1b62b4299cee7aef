using UnityEngine;

/// <summary>Keeps the app's InAppPurchaseScript (on the same GameObject) reachable from every menu and dialog.</summary>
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
		if (purchaseScript == null)
		{
			purchaseScript = GetComponent<InAppPurchaseScript>();
		}

		DontDestroyOnLoad(this.gameObject);
	}
}
