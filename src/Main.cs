using UnityEngine;

public class Main {
	// The component lays itself out for a 320x480 screen: scale its rectangle to the real one.
	public static Rect adaptPosition(Rect position) {
		float scaleX = Screen.width / 320f;
		float scaleY = Screen.height / 480f;
		return new Rect(position.x * scaleX, position.y * scaleY, position.width * scaleX, position.height * scaleY);
	}
}
