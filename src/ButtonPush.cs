/*
 * Repeats the button's click while it is held and interactable: after 20 frames of holding,
 * onClick fires every fifth frame.
 */
using UnityEngine.UI;

//持续长按属性
public class ButtonPush : Button
{
	private int startTime = 0;
	private int pressedTime = 0;

	void Update()
	{
		if (IsPressed() && interactable)
		{
			startTime++;
			//等待待加载状态结束
			if (startTime >= 20)
			{
				pressedTime++;
				if (pressedTime % 5 == 0)
				{
					pressedTime = 0;
					onClick.Invoke();
				}
			}
		}
		else
		{
			startTime = 0;
			pressedTime = 0;
		}
	}
}
