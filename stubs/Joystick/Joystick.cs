// Stand-in for the old mobile standard-asset joystick (Joystick), written from its callers.
using UnityEngine;

/// <summary>
/// A touch that begins inside touchZone drives the stick until that finger lifts or is no longer
/// reported. touchZone is in GUI pixels (origin top-left, y down), as MainPlayerTactil.IsIn reads
/// it; touch positions are screen pixels with y up, so y is flipped before use. position is the
/// finger's offset from the zone's centre over half the zone's size, clamped to -1..1 per axis,
/// with y positive when the finger is above the centre.
/// </summary>
public class Joystick : MonoBehaviour {
	
	public Vector2 position;
	public int lastFingerId = -1;
	public Rect touchZone;
	public GameObject fondJoystick;
	
	void Update()
	{
		bool suivi = false;
		foreach (Touch touch in Input.touches)
		{
			Vector2 point = new Vector2(touch.position.x, Screen.height - touch.position.y);
			if (lastFingerId == -1 && touch.phase == TouchPhase.Began && touchZone.Contains(point))
				lastFingerId = touch.fingerId;
			if (touch.fingerId != lastFingerId)
				continue;
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				break;
			suivi = true;
			position.x = Mathf.Clamp((point.x - touchZone.x - touchZone.width / 2) / (touchZone.width / 2), -1, 1);
			position.y = Mathf.Clamp((touchZone.y + touchZone.height / 2 - point.y) / (touchZone.height / 2), -1, 1);
		}
		if (!suivi && lastFingerId != -1)
		{
			lastFingerId = -1;
			position = Vector2.zero;
		}
	}
	
	// Removes the stick and its background; safe to call twice.
	public void Destroy()
	{
		if (fondJoystick != null)
			Destroy(fondJoystick);
		Destroy(gameObject);
	}
}
