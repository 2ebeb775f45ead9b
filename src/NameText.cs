/*
 * Fills its Text once at Start from a DateFile table chosen by nameTyp, with nameId as the row
 * key.
 */
using UnityEngine.UI;

public class NameText : UnityEngine.MonoBehaviour
{
	public int nameTyp;
	public int nameId;
	public int nameIndex;
	public int otherIndex;
	private void Start()
	{
		switch (nameTyp)
		{
		case 0:
			GetComponent<Text>().text = DateFile.instance.actorAttrDate[nameId][0];
			break;
		case 1:
			GetComponent<Text>().text = DateFile.instance.massageDate[nameId][0];
			break;
		case 2:
			GetComponent<Text>().text = DateFile.instance.resourceDate[nameId][1];
			break;
		case 3:
			// The stored string is split on '|' and piece otherIndex is shown: "A|B|C" with
			// otherIndex 1 gives "B".
			GetComponent<Text>().text = DateFile.instance.massageDate[nameId][nameIndex].Split(new char[] { '|' })[otherIndex];
			break;
		case 4:
			GetComponent<Text>().text = DateFile.instance.massageDate[nameId][nameIndex];
			break;
		}
	}
}
