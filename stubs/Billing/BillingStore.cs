// Stand-in for the app store's billing service behind the game's in-app purchases. It always answers
// unpaid: a purchase is declined and a restore finds nothing owned. Only a test's own call to
// PayForTest makes the next purchase of that product go through.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class BillingStore
{
	static readonly HashSet<string> s_payNext = new HashSet<string>();
	static readonly HashSet<string> s_owned = new HashSet<string>();

	public static event Action<string> PurchaseSucceeded;
	public static event Action<string, string> PurchaseFailed;
	public static event Action<string[]> PurchasesRestored;

	public static void PayForTest(string productId) { s_payNext.Add(productId); }

	public static void Purchase(string productId)
	{
		if (s_payNext.Remove(productId))
		{
			s_owned.Add(productId);
			Debug.Log("[Store] " + productId + " bought");
			if (PurchaseSucceeded != null) PurchaseSucceeded(productId);
			return;
		}
		Debug.Log("[Store] " + productId + ": payment declined");
		if (PurchaseFailed != null) PurchaseFailed(productId, "Payment declined");
	}

	public static void Restore()
	{
		Debug.Log("[Store] restore: " + (s_owned.Count == 0 ? "nothing owned" : string.Join(", ", s_owned)));
		if (PurchasesRestored != null) PurchasesRestored(s_owned.ToArray());
	}
}
