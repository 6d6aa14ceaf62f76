using UnityEngine;
using Xunit;

public class SelectScreenTests
{
	// The cursor object follows the mouse and the camera eases toward it (x up to xAmount 2, y up to yAmount 1).
	[Theory]
	[InlineData("RaceSelect", 0.875f / 2.1f)]
	[InlineData("AlienShipSelect", 0.875f / 5.1f)]
	public void CameraSwaysTowardTheMouseAndTheCursorFollowsIt(string level, float cursorX)
	{
		new Harness(level).Run("mouse 1800 900", "wait 0.1");
		Vector3 halfway = GameObject.Find("Main Camera").transform.position;
		new Harness(level).Run("mouse 1800 900", "wait 0.5");
		Vector3 settled = GameObject.Find("Main Camera").transform.position;
		Assert.InRange(halfway.x, 0.8f, 1.2f);
		Assert.InRange(settled.x, 1.74f, 1.75f);
		Assert.InRange(settled.y, 0.66f, 0.67f);
		Assert.False(Screen.showCursor);
		Assert.Equal(cursorX, GameObject.Find("Cursor").transform.localPosition.x, 3);
	}
}
