// Stand-in for the standard assets' on-screen button: registers a virtual button under its Name while enabled and holds it down between pointer down and up.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
	public class ButtonHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		public string Name;

		CrossPlatformInputManager.VirtualButton m_Button;

		void OnEnable()
		{
			m_Button = new CrossPlatformInputManager.VirtualButton(Name);
			CrossPlatformInputManager.RegisterVirtualButton(m_Button);
		}

		void OnDisable() { m_Button.Remove(); }

		public void OnPointerDown(PointerEventData data) { m_Button.Pressed(); }

		public void OnPointerUp(PointerEventData data) { m_Button.Released(); }
	}
}
