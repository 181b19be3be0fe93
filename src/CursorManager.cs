using UnityEngine;

/// <summary>
/// The game's own mouse cursor: a handler object that follows the mouse and holds one cursor look
/// at a time, made from a prefab.
/// </summary>
public class CursorManager : MonoBehaviour
{
	public GameObject cursorHandler;

	public GameObject defaultCursorPrefab;
	public GameObject sellCursorPrefab;
	public GameObject moveCursorPrefab;

	/// <summary>
	/// The camera the handler follows the mouse through; Camera.main when left empty.
	/// </summary>
	public Camera cursorCamera;

	private GameObject currentPrefab;
	private GameObject currentCursor;

	static CursorManager instance = null;

	public static CursorManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(CursorManager)) as CursorManager;

				if(instance == null)
				{
					Debug.LogError("No CursorManager found!");
				}
			}

			return instance;
		}
	}

	void Start()
	{
		if(cursorCamera == null)
		{
			cursorCamera = Camera.main;
		}

		// The handler starts with the default look, unless another one was asked for already.
		if(currentCursor == null)
		{
			ShowDefaultCursor();
		}
	}

	/// <summary>
	/// Moves the handler under the mouse, keeping its depth in front of the camera.
	/// </summary>
	void Update()
	{
		if(cursorCamera != null)
		{
			Vector3 mouse = Input.mousePosition;
			float depth = cursorCamera.WorldToScreenPoint(cursorHandler.transform.position).z;
			cursorHandler.transform.position = cursorCamera.ScreenToWorldPoint(new Vector3(mouse.x, mouse.y, depth));
		}
	}

	/// <summary>
	/// Applies Settings.GameCursor: either the game's cursor is shown and the system cursor hidden,
	/// or the other way round.
	/// </summary>
	public void ShowCursor()
	{
		bool gameCursor = Settings.Instance.GameCursor;

		if(currentCursor != null)
		{
			currentCursor.SetActiveRecursively(gameCursor);
		}

		Screen.showCursor = !gameCursor;
	}

	public void ShowDefaultCursor()
	{
		ShowCustomCursor(defaultCursorPrefab);
	}

	public void ShowSellCursor()
	{
		ShowCustomCursor(sellCursorPrefab);
	}

	public void ShowMoveCursor()
	{
		ShowCustomCursor(moveCursorPrefab);
	}

	/// <summary>
	/// Replaces the handler's look with a new instance of the prefab; the look already shown is
	/// kept, and a null prefab leaves the handler empty. A look made while the system cursor is in
	/// use stays hidden.
	/// </summary>
	public void ShowCustomCursor(GameObject prefab)
	{
		if(currentCursor != null && prefab == currentPrefab)
		{
			return;
		}

		if(currentCursor != null)
		{
			Destroy(currentCursor);
		}

		currentPrefab = prefab;
		currentCursor = null;

		if(prefab != null)
		{
			currentCursor = (GameObject)Instantiate(prefab);
			currentCursor.transform.parent = cursorHandler.transform;
			currentCursor.transform.localPosition = Vector3.zero;
			currentCursor.SetActiveRecursively(Settings.Instance.GameCursor);
		}
	}
}
