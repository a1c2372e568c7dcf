/*
 * Registers one non-consumable product for Android v3 billing and keeps the object across scene
 * loads. buyItem and restoreItems both go through the main in-app API. A successful buy or restore
 * sets Settings.isInAppDone, and a failure leaves it unchanged.
 */
using UnityEngine;
using Reign;

public class InAppPurchases : MonoBehaviour 
{
	private InAppPurchaseDesc desc = new InAppPurchaseDesc();

	void Start () 
	{
		DontDestroyOnLoad (gameObject);

		InAppPurchaseID[] inAppIds = new InAppPurchaseID[1];
		inAppIds[0] = new InAppPurchaseID("charJumper0.85f", 0.99m , "$", InAppPurchaseTypes.NonConsumable);

		desc.Android_InAppPurchaseAPI = InAppPurchaseAPIs.Android_v3Billing;
		desc.Android_GooglePlay_InAppIDs = inAppIds;
		InAppPurchaseManager.Init(desc, createdCallback);
	}
	 
	public void buyItem ()
	{
		// This product ID must match the one registered in Start.
		InAppPurchaseManager.MainInAppAPI.Buy ("charJumper0.85f", buyAppCallback);
	}

	public void restoreItems ()
	{
		InAppPurchaseManager.MainInAppAPI.Restore (restoreAppsCallback);
	}
	
	private void createdCallback(bool succeeded)
	{
	}
	
	private void buyAppCallback(string inAppID, bool succeeded)
	{
		if (succeeded)
			Settings.isInAppDone = true;
	}

	private void restoreAppsCallback(string inAppID, bool succeeded)
	{	
		if (succeeded)
			Settings.isInAppDone = true;
	}
}
