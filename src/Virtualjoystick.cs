using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On the joystick image. A drag gives Direction, the pointer's offset from the image's position
/// divided by Radius and clamped to length 1. It is zero when released or disabled.
/// </summary>
public class Virtualjoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
	// Screen pixels from the centre that give full deflection.
	public float Radius = 100f;

	public Vector2 Direction;

	public void OnPointerDown(PointerEventData data)
	{
		OnDrag(data);
	}

	public void OnDrag(PointerEventData data)
	{
		if(!enabled || Radius <= 0)
			return;
		Vector2 offset = new Vector2(data.position.x - transform.position.x, data.position.y - transform.position.y) / Radius;
		if(offset.magnitude > 1f)
			offset = offset.normalized;
		Direction = offset;
		// Level 1 tutorial: the first drag at help step 0 moves help to step 1 and unpauses.
		if (Helpscript.obj && Helpscript.obj.Helpcount == 0 && Helpscript.obj.Levelnumber == 1) {
			Helpscript.obj.Helpcount = 1;
			Helpscript.obj.Showlevel1help(Helpscript.obj.Helpcount);
		}
	}

	public void OnPointerUp(PointerEventData data)
	{
		Direction = Vector2.zero;
	}

	void OnDisable()
	{
		Direction = Vector2.zero;
	}
}
