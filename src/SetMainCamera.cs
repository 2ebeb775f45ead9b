/*
 * Assigns this object's camera as the system GUI canvas's world camera on Awake.
 */
using UnityEngine;

public class SetMainCamera : MonoBehaviour
{
	private void Awake()
	{
		DateFile.instance.systemGUI.GetComponent<UnityEngine.Canvas>().worldCamera = base.GetComponent<Camera>();
	}
}
