/*
 * Hides the system cursor and starts a camera fade, then each frame maps the mouse to the range -1
 * to 1, moves a cursor object there at once and eases this object after it.
 */
using UnityEngine;

public class AlienShipSelect : MonoBehaviour
{
    public Camera displayCamera;
    public Texture2D[] raceSelectButtonTextures;
    public GameObject mMCursor;
    private float xMove;
    private float yMove;
    private float xVel;
    private float yVel;
    public float skewAmount = 20.0f;
    public float xAmount = 2f;
    public float yAmount = 1f;
    public float flashRate = 5.0f;

    void Start()
    {
        UnityEngine.Screen.showCursor = false;
        CameraFade.StartAlphaFade(Color.black, true, 4, 0.5f);
    }

    void Update()
    {
        // The screen center gives 0 and the edges give -1 and 1, and clamping holds those limits
        // when the pointer is outside the window.
        float xMouse = Mathf.Clamp(((Input.mousePosition.x / Screen.width) * 2) - 1, -1, 1);
        float yMouse = Mathf.Clamp(((Input.mousePosition.y / Screen.height) * 2) - 1, -1, 1);
        xMove = Mathf.SmoothDamp(xMove, xMouse, ref xVel, 0.1f);
        yMove = Mathf.SmoothDamp(yMove, yMouse, ref yVel, 0.1f);
        // The cursor uses the raw value, not the smoothed one, so at the right edge its local x is
        // 1 / 5.1, about 0.196.
        mMCursor.transform.localPosition = new Vector3(xMouse / 5.1f, yMouse / 8f, 0.5f);
        transform.position = new Vector3(xMove * xAmount, yMove * yAmount, -160);
    }
}
