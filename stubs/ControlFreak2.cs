// Stand-in for the ControlFreak2 input asset (not to be had here): CF2Input reads the Unity Input stand-in.
using UnityEngine;

namespace ControlFreak2
{
	public static class CF2Input
	{
		public static bool GetKeyDown(KeyCode key) => Input.GetKeyDown(key);
		public static bool GetKeyUp(KeyCode key) => Input.GetKeyUp(key);
		public static float GetAxis(string name) => Input.GetAxis(name);
	}
}
