// Stand-in for EZ GUI's UIManager: the one object that knows the UI cameras and which control has the keyboard.
using UnityEngine;

[System.Serializable]
public class EZCameraSettings
{
	public Camera camera;
}

public class UIManager : MonoBehaviour
{
	private static UIManager s_Instance;

	public EZCameraSettings[] uiCameras = new EZCameraSettings[] { new EZCameraSettings() };
	private IKeyFocusable focusObject;

	/// <summary>The scene's UIManager; one is made when the scene has none.</summary>
	public static UIManager instance
	{
		get
		{
			if (s_Instance == null) s_Instance = (UIManager)FindObjectOfType(typeof(UIManager));
			if (s_Instance == null) s_Instance = new GameObject("UIManager").AddComponent<UIManager>();
			return s_Instance;
		}
	}

	/// <summary>The control that gets the keys typed.</summary>
	public IKeyFocusable FocusObject
	{
		get { return focusObject; }
		set { focusObject = value; }
	}
}
