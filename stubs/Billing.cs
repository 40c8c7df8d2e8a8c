// Stand-in for the outside in-app billing: it answers unpaid. Only a test's own call adds an SKU to
// Owned; an owned SKU is answered PurchaseSuccessful.
using System.Collections.Generic;
using UnityEngine;

public interface IGSSInAppPurchases
{
	void PurchaseSuccessful(string Id);
	void PurchaseCanceled(string Id);
}

public class PELDERIXInAppPurchases : MonoBehaviour
{
	[System.Serializable]
	public class SKU
	{
		public string ID;
	}

	public static readonly HashSet<string> Owned = new HashSet<string>();
	public SKU[] SKUS;

	public static void PurchaseItem(string id, IGSSInAppPurchases listener) => Answer(id, listener);

	public static void restorePurchases(IGSSInAppPurchases listener)
	{
		foreach (SKU sku in FindObjectOfType<PELDERIXInAppPurchases>().SKUS)
			Answer(sku.ID, listener);
	}

	static void Answer(string id, IGSSInAppPurchases listener)
	{
		if (Owned.Contains(id))
			listener.PurchaseSuccessful(id);
		else
			listener.PurchaseCanceled(id);
	}
}
