/*
 * At start, caps the frame rate at 60 and registers named cInput keys for mouse movement, roll,
 * throttle, brake and firing. The mouse and roll key pairs are also combined into axes. Roll,
 * throttle, brake and firing each get a keyboard or mouse key plus a joystick alternative.
 */
using UnityEngine;

public class SimpleGameManager : MonoBehaviour
{	
	private void Start()
	{
		Application.targetFrameRate = 60;
		
		// Keys
		cInput.SetKey("Mouse Left", Keys.MouseLeft);
		cInput.SetKey("Mouse Right", Keys.MouseRight);
		cInput.SetKey("Mouse Up", Keys.MouseUp);
		cInput.SetKey("Mouse Down", Keys.MouseDown);
		
		cInput.SetAxis("Mouse Yaw", "Mouse Left", "Mouse Right");
		cInput.SetAxis("Mouse Pitch", "Mouse Up", "Mouse Down");
		
		cInput.SetKey("Roll Left", Keys.A, Keys.Joy1Axis4Negative);
		cInput.SetKey("Roll Right", Keys.D, Keys.Joy1Axis4Positive);
		
		cInput.SetAxis("Roll", "Roll Left", "Roll Right");
		
		cInput.SetKey("Throttle", Keys.W, Keys.Joy1Axis3Negative);
		cInput.SetKey("Brake", Keys.S, Keys.Joy1Axis3Positive);
		cInput.SetKey("Fire Guns", Keys.Mouse0, Keys.Joystick1Button0);
	}
}
