using UnityEngine;

public class DropUpdate : MonoBehaviour
{
	public static DropUpdate instance;

	/// <summary>
	/// The dropObjectTyp of the last drop.
	/// </summary>
	public int updateId = -1;

	private void Awake()
	{
		DropUpdate.instance = this;
	}
}
