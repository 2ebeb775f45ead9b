/*
 * On start, gives the attached Text the shared bold font at its own size, or the regular font two
 * points smaller.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetFont : MonoBehaviour
{

	//使用字体比默认字体小2个点

	public bool isTitleFont;


	void Start()
	{
		Text text = GetComponent<Text>();
		if (isTitleFont)
		{
			text.font = DateFile.instance.boldFont;
			text.fontSize = text.fontSize;
		}
		else
		{
			text.font = DateFile.instance.font;
			text.fontSize = text.fontSize - 2;
		}
	}
}
