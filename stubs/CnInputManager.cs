// Plain stand-in of CN Controls' input manager: the virtual axes that the on-screen touch controls set.
// The host sets them (SetAxis); an untouched axis reads 0.
using System.Collections.Generic;

namespace CnControls
{
	public static class CnInputManager
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static float GetAxis(string name)
		{
			float value;
			return axes.TryGetValue(name, out value) ? value : 0f;
		}

		public static void SetAxis(string name, float value)
		{
			axes[name] = value;
		}
	}
}
