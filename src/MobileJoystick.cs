/*
 * A touch joystick that jumps to where the finger lands, follows the drag within MovementRange and
 * springs back on release. Each move turns the stick's offset into a value scaled by
 * MovementRange. That value goes to the cross-platform virtual axes only for MOVING, and to
 * onDragJoystick for both types. Axes are registered on enable and removed on disable only for
 * MOVING. The Animator bool IsActiveJoy is set true on start and on press, and false on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Реализация мобильного джостика
/// </summary>
public class MobileJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    [System.Serializable]
	public class EventDataJoystick  : UnityEngine.Events.UnityEvent<Vector2>
	{
		 
	}

    public enum TypeJoystick
    {
        /// <summary>
        /// При нажатии на джойстик, влево/вправо двигается транспорт
        /// </summary>
        MOVING,
        /// <summary>
        /// При нажатии вперёд/назад - поворачивается камера
        /// </summary>
        ROTATION
    }

	public TypeJoystick typeJoystick;

    /// <summary>
    /// Public for help
    /// </summary>
	public Animator joyAnimator;

	public RectTransform trBackGround;
	public RectTransform trStick;	

	/// <summary>
	/// MovementRange is the farthest the stick may move from its start point, and also the divisor
	/// for axis values, so a full push gives a magnitude of 1.
	/// </summary>
	public int MovementRange = 100;
	public enum AxisOption
	{
		// Options for which axes to use
		Both, // Use both
		OnlyHorizontal, // Only horizontal
		OnlyVertical // Only vertical
	}


	public AxisOption axesToUse = AxisOption.Both; // The options for the axes that the still will use
	public string horizontalAxisName = "Horizontal"; // The name given to the horizontal axis for the cross platform input
	public string verticalAxisName = "Vertical"; // The name given to the vertical axis for the cross platform input

	/// <summary>
	/// The centre the stick measures from and returns to; OnPointerDown moves it to each new touch.
	/// </summary>
	Vector2 m_StartPos;
	bool m_UseX; // Toggle for using the x axis
	bool m_UseY; // Toggle for using the Y axis
    
    UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.VirtualAxis m_HorizontalVirtualAxis; // Reference to the joystick in the cross platform input
	UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.VirtualAxis m_VerticalVirtualAxis; // Reference to the joystick in the cross platform input
	bool isFirstTouch;

    public bool isDebugJoystick2_EditMode;
	/// <summary>
	/// Смещение джостика от начала
	/// </summary>
	public Vector3 delta;
	/// <summary>
	/// Смещение джостика от начала
	/// </summary>
	public EventDataJoystick onDragJoystick;
	/// <summary>
	/// Stays true from press or drag until release.
	/// </summary>
	[HideInInspector] public bool isMovingJoystick;

	void OnEnable()
	{
		if(typeJoystick == TypeJoystick.MOVING)
			CreateVirtualAxes();
	}

    void Start()
	{
		m_StartPos = trStick.position;

		joyAnimator.SetBool ("IsActiveJoy", true);
	}

	/// <summary>
	/// 
	/// </summary>
	/// <param name="value"></param>
	void UpdateVirtualAxes(Vector2 value)
	{
		// The offset is start minus stick, so x comes out inverted and is negated again when sent
		// to the horizontal axis, while y is flipped here. With range 100 and the stick 50 right
		// of and 100 above the start, delta is (-0.5, 1), horizontal is 0.5 and vertical is 1.
		delta = m_StartPos-value;
		delta.y = -delta.y;
		delta /= MovementRange;

		if(typeJoystick == TypeJoystick.MOVING)
		{
			if (m_UseX)
				m_HorizontalVirtualAxis.Update(-delta.x);

			if (m_UseY)
				m_VerticalVirtualAxis.Update(delta.y);
		}

		// onDragJoystick gets the same delta for both joystick types; for ROTATION it is the only
		// output.
		onDragJoystick.Invoke(delta);

	}

	void CreateVirtualAxes()
	{
		// set axes to use
		m_UseX = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyHorizontal);
		m_UseY = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyVertical);

		// create new axes based on axes to use
		if (m_UseX)
        {
            m_HorizontalVirtualAxis = new UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.VirtualAxis (horizontalAxisName);
            // Registering the axis lets other code read it by name through
            // CrossPlatformInputManager.
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.RegisterVirtualAxis(m_HorizontalVirtualAxis);
        }
		if (m_UseY)
        {
            m_VerticalVirtualAxis = new UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.VirtualAxis(verticalAxisName);
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.RegisterVirtualAxis(m_VerticalVirtualAxis);
        }
	}

	/// <summary>
	/// 
	/// </summary>
	/// <param name="data"></param>
	public void OnDrag(PointerEventData data)
	{
        isMovingJoystick = true;

		// The stick moves along the ray from the start point towards the finger, capped at
		// MovementRange. A finger 250 away with range 100 puts the stick 100 along that line.
		Ray2D _ray = new Ray2D(m_StartPos, data.position-m_StartPos);
		float _lenght = Vector2.Distance(m_StartPos,data.position);
		if(_lenght > MovementRange)
			_lenght = MovementRange;

		trStick.position = _ray.GetPoint (_lenght);

		UpdateVirtualAxes(trStick.position);
	}

	/// <summary>
	/// 
	/// </summary>
	/// <param name="data"></param>
	public void OnPointerUp (PointerEventData data) 
	{
        isMovingJoystick = false;

		// Updating with the start position sends a zero offset to the axes and to listeners, so
		// nothing keeps moving after release.
		trStick.position = m_StartPos;

		UpdateVirtualAxes(m_StartPos);

		trStick.position = m_StartPos;

		joyAnimator.SetBool ("IsActiveJoy", false);
	}


    /// <summary>
    ///
    /// </summary>
    /// <param name="data"></param>

    public void OnPointerDown (PointerEventData data) 
	{
		// если только зашли в игру
		if (!isFirstTouch) 
		{
			isFirstTouch = true; 

			// On the first press this records where the stick starts; the lines that follow then
			// move it under the finger.
			m_StartPos = trStick.position;
		}

		// при нажатии - ставим в это место джостик
		trStick.position = data.position;
		// The background moves with the stick, so the whole joystick appears under the finger and
		// offsets are measured from there.
		trBackGround.position = data.position;

		m_StartPos = data.position;

        isMovingJoystick = true;

		joyAnimator.SetBool ("IsActiveJoy", true);
	}

	void OnDisable()
	{
		// remove the joysticks from the cross platform input


		if(typeJoystick == TypeJoystick.MOVING)
		{
			// Axes are removed only if they were created, matching the MOVING check in OnEnable.
			if(m_UseX)
				m_HorizontalVirtualAxis.Remove();
			if(m_UseY)
				m_VerticalVirtualAxis.Remove();
		}
	}
}
