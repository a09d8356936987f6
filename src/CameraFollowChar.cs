using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Камера следует за персонажем в зависимости от веденных параметров
/// </summary>
public class CameraFollowChar:MonoBehaviour {
	/// <summary>
	/// Объект за которым будет следовать камера
	/// </summary>
	public Rigidbody target;
	/// <summary>
	/// Singleton
	/// </summary>
	public static CameraFollowChar inst;
	/// <summary>
	/// Transform root object that has rigitbody
	/// </summary>
	private Transform _rootTrans;
	/// <summary>
	/// Мaksimum angle between Y axis and Z axis
	/// </summary>
	private const float _maxXangle = 50;
	/// <summary>
	/// Minimum angle between Y axis and Z axis
	/// </summary>
	private const float _minXangle = -50f;

	/// <summary>
	/// Current angle between Y axis and Z axis
	/// </summary>
	private float _curXangle = 0;
	/// <summary>
	/// angle between Y axis and Z axis before
	/// start game 
	/// </summary>
	private float _defXangle;
	/// <summary>
	/// Distance between object and camera
	/// </summary>
	[SerializeField]
	private float _distance = 1.5f;
	/// <summary>
	/// FOV of camera set in last frame
	/// </summary>
	private float _lastFOV = 60;
	private void Awake()
	{
		inst = this;
		if (target) _rootTrans = target.transform.root;
		_defXangle = transform.eulerAngles.x;
		_curXangle = transform.eulerAngles.x;
		_lastFOV = GetComponentInChildren<Camera>().fieldOfView;
	}
	private void OnEnable()
	{
		if (_lastFOV > 0) GetComponentInChildren<Camera>().fieldOfView = _lastFOV;
	}
	/// <summary>
	/// Разположение камеры с привязкой к Rigidbody объекту
	/// </summary>
	private void FixedUpdate()
	{
		if (target)
		{
			transform.forward = _rootTrans.transform.forward;
			transform.position =target.position - _rootTrans.transform.forward * _distance + Vector3.up * 0.5f + _rootTrans.transform.right * 0.5f;
			transform.LookAt(target.position + _rootTrans.transform.forward * 5f);
		} else
		{
			foreach (ThirdPersonUserControl ctrl in FindObjectsOfType<ThirdPersonUserControl>())
			{
				if (ctrl != null && ctrl.enabled)
				{
					if (ctrl.transform.GetComponentsInChildren<Rigidbody>().Length>1)target = ctrl.transform.GetComponentsInChildren<Rigidbody>()[1];
					if (target) _rootTrans = target.transform.root;
				}
			}
		}
		_curXangle -= CrossPlatformInputManager.GetAxis("Mouse Y") * 1.2f;
		_curXangle = Mathf.Clamp(_curXangle, _minXangle + _defXangle, _maxXangle + _defXangle);
		transform.eulerAngles = new Vector3(_curXangle, transform.eulerAngles.y, transform.eulerAngles.z);
	}
}
