// Stand-in for the standard assets' cross-platform input: virtual axes and buttons fed by on-screen controls.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();
		static readonly Dictionary<string, VirtualButton> buttons = new Dictionary<string, VirtualButton>();

		/// <summary>
		/// Registering a name again replaces the earlier axis here, while the standard assets log
		/// an error and keep the first.
		/// </summary>
		public static void RegisterVirtualAxis(VirtualAxis axis) { axes[axis.name] = axis; }
		public static void RegisterVirtualButton(VirtualButton button) { buttons[button.name] = button; }

		/// <summary>The registered axis's value, 0 when none is registered under that name.</summary>
		public static float GetAxis(string name)
		{
			// Only virtual axes are read, with no fallback to Unity's own Input axes.
			VirtualAxis axis;
			return axes.TryGetValue(name, out axis) ? axis.GetValue : 0f;
		}

		public static bool GetButton(string name)
		{
			VirtualButton button;
			return buttons.TryGetValue(name, out button) && button.GetButton;
		}

		public class VirtualAxis
		{
			public string name { get; private set; }
			public float GetValue { get; private set; }

			public VirtualAxis(string name) { this.name = name; }
			public void Update(float value) { GetValue = value; }
			public void Remove()
			{
				VirtualAxis current;
				if (axes.TryGetValue(name, out current) && current == this) axes.Remove(name);
			}
		}

		public class VirtualButton
		{
			public string name { get; private set; }
			public bool GetButton { get; private set; }

			public VirtualButton(string name) { this.name = name; }
			public void Pressed() { GetButton = true; }
			public void Released() { GetButton = false; }
			public void Remove()
			{
				VirtualButton current;
				if (buttons.TryGetValue(name, out current) && current == this) buttons.Remove(name);
			}
		}
	}
}
