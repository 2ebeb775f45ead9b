using UnityEngine;

/// <summary>
/// The mouse cursor, drawn from GetSprites.cursorTexture; index 0 is the normal cursor.
/// </summary>
public class EasyCursor : MonoBehaviour
{
	public static EasyCursor instance;

	private int cursorIndex;

	private int previousCursorIndex;

	private void Awake()
	{
		EasyCursor.instance = this;
	}

	private void Start()
	{
		this.SetPreviousCursor(false);
	}

	/// <summary>
	/// With true, goes back to the cursor shown before the current one; with false, shows the
	/// normal cursor. Screens that open over the map (the home screen) reset it this way.
	/// </summary>
	public void SetPreviousCursor(bool previous)
	{
		int index = previous ? this.previousCursorIndex : 0;
		this.previousCursorIndex = this.cursorIndex;
		this.cursorIndex = index;
		Cursor.SetCursor(GetSprites.instance.cursorTexture[index], Vector2.zero, CursorMode.Auto);
	}
}
