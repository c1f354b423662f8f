// Plain stand-in of AppAdvisory's VSRATE rate-us prompt: the prompt is only logged.
using UnityEngine;

namespace AppAdvisory.VSRATE
{
	public static class RateUsManager
	{
		public static void ShowRateUsMessage()
		{
			Debug.Log("RateUs: prompt");
		}
	}
}
