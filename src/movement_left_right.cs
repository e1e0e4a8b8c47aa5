/*
 * On-screen left and right buttons set a shared static steering value: -1 while "left" is pressed,
 * 1 for "right", 0 on release, read by forwardmove.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class movement_left_right : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public static float Horizontalvalue;

	public void OnPointerDown (PointerEventData eventdata)
	{
		if (base.gameObject.name == "left") {
			movement_left_right.Horizontalvalue = -1f;
		} else if (base.gameObject.name == "right") {
			movement_left_right.Horizontalvalue = 1f;
		}
	}

	public void OnPointerUp (PointerEventData eventdata)
	{
		movement_left_right.Horizontalvalue = 0f;
	}
}
