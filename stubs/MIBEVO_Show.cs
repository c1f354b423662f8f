// Plain stand-in of the MIBEVO_Show ad network: no ads are shown, each request is logged.
// A rewarded ad counts as watched to the end and raises IncentivizedComplited.
using UnityEngine;

public class MIBEVO_Show
{
	public static readonly MIBEVO_Show Instance = new MIBEVO_Show();
	public static System.Action IncentivizedComplited;
	public static bool IncentivizedAvailable = true;

	public void ShowNow()
	{
		Debug.Log("MIBEVO_Show: interstitial");
	}

	public void ShowIncentivized()
	{
		Debug.Log("MIBEVO_Show: rewarded ad");
		if (IncentivizedComplited != null)
			IncentivizedComplited();
	}
}
