// Stand-in for the NGUI user-interface plug-in (outside code, not on NuGet): the label and the
// centring list that the game's scripts use. Nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
	public Font trueTypeFont;
}

public class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject;

	public void CenterOn(Transform target)
	{
		centeredObject = target.gameObject;
	}
}
