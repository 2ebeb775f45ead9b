using UnityEngine;

/// <summary>
/// Holds the item-reward window; while it is up, YesOrNoWindow keeps its backdrop and story plans
/// cannot be changed.
/// </summary>
public class GetItemWindow : MonoBehaviour
{
	public static GetItemWindow instance;

	public GameObject getItemWindow;

	private void Awake()
	{
		GetItemWindow.instance = this;
	}

	private void Start()
	{
		this.getItemWindow.SetActive(false);
	}
}
