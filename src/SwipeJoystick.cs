/*
 * Turns touch drags into a virtual joystick for the player. A touch's start position is the
 * joystick centre, and dragging sends a direction and a strength from 0 to 1 to both the HUD stick
 * and the movement. Lifting or cancelling the touch hides the joystick and zeroes touch input. All
 * touches in a frame share one start position and one flag, and nothing runs while the game
 * manager has controls turned off.
 */
using UnityEngine;

public class SwipeJoystick : MonoBehaviour
{
    public float minSwipeDistInch = 0.12f;  
    public float maxSwipeDistInch = 0.40f;  

    private Vector2 fingerStartPos = Vector2.zero;

    private SwipeDirection swipeDirection;
    private bool isSwipe;

    private float minSwipeDistPx;
    private float maxSwipeDistPx;

    private Movement playerMovement;
    private GUICanvas gui;

	void Start () {
        playerMovement = FindObjectOfType<Movement>();
        gui = FindObjectOfType<GUICanvas>();
        // Inch distances become pixels through the screen DPI; 0.12 inches at 320 dpi is about 38
        // px.
        minSwipeDistPx = minSwipeDistInch * Screen.dpi;
        maxSwipeDistPx = maxSwipeDistInch * Screen.dpi;
        Debug.Log("DPI: " + Screen.dpi + " Min swipe dist (px): " + minSwipeDistPx); 
    }
	
	void Update () {
		if (Input.touchCount > 0 && GameManger.instance.areControlsActive)
        {

            foreach (Touch touch in Input.touches)
            {
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        isSwipe = true;
                        fingerStartPos = touch.position;
                        // A new touch halts the body, so each drag starts from rest.
                        playerMovement.Stop();
                        gui.EnableJoystick(true);
                        break;
                    case TouchPhase.Ended:
                        // Only a touch that ends while the flag is set hides the joystick and
                        // clears touch input.
                        if (isSwipe)
                        {
                            gui.EnableJoystick(false);
                            playerMovement.GetInputValuesTouch(Vector2.zero, 0);
                        }
                        isSwipe = false;
                        break;
                    case TouchPhase.Moved:
                        float strengthPrecentNorm = 0;
                        Vector2 vector = touch.position - fingerStartPos;
                        // Drags shorter than the minimum send strength 0, which clears touch input
                        // in Movement and returns the stick to the centre.
                        if(vector.magnitude >= minSwipeDistPx)
                        {
                            // Strength grows linearly up to the maximum distance and is capped at
                            // 1; at 320 dpi, 64 px of the 128 px maximum gives 0.5.
                            strengthPrecentNorm = vector.magnitude / maxSwipeDistPx;
                            if(strengthPrecentNorm > 1)
                            {
                                strengthPrecentNorm = 1;
                            }
                        }
                        gui.RefreshJoystick(vector.normalized, strengthPrecentNorm);
                        playerMovement.GetInputValuesTouch(vector.normalized, strengthPrecentNorm);
                        break;
                    case TouchPhase.Stationary:
                        break;
                    case TouchPhase.Canceled:
                        if (isSwipe)
                        {
                            gui.EnableJoystick(false);
                            playerMovement.GetInputValuesTouch(Vector2.zero, 0);
                        }
                        isSwipe = false;
                        break;
                }
            }
        }
    }
    enum SwipeDirection
    {
        none,
        left,
        right,
        up,
        down
    }
}
