/*
 * Stand-in for the app-store billing component of the premium version. There is no store here: it
 * always answers that the premium version is not bought, and nothing raises OnPurchaseSuccess.
 */
using System;
using UnityEngine;

public class PremiumVersionStore : MonoBehaviour
{
	public event Action OnPurchaseSuccess;

	public bool IsPremiumVersion()
	{
		return false;
	}
}
