/*
 * Moves the player's rigidbody with force, driven by keyboard axes or a touch joystick. Update
 * samples the axes and FixedUpdate applies the force, preferring axis input over touch. Touch
 * input arrives through GetInputValuesTouch and stays in effect until a call with zero strength
 * clears it.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    public float speed = 11;
    public float twoAxesInputDecreaser = 1.7f;
    public float axisDecreaseStartPoint = 0.5f;
    public float touchPositionOffsetMultiplier = 0.2f;

    private float horizontal;
    private float vertical;
    private Vector2 touchPositionOffset;
    private bool inputDetected;
    private bool inputTouchDetected;
    private Rigidbody2D rigid;
    private Vector2 initJoyPos;

    public float getHorizontal() { return horizontal; }
    public float getVertical() { return vertical; }

    public bool isInputDetected { get { return inputDetected || inputTouchDetected;} }

    void Awake()
    {
        rigid = GetComponent<Rigidbody2D>();
    }

    void Start()
    {

    }

    void Update()
    {
        getInputValues();
    }

    void FixedUpdate()
    {
        move();
    }

    private void getInputValues()
    {
        horizontal = Input.GetAxis("Horizontal");
        vertical = Input.GetAxis("Vertical");
        inputDetected = horizontal != 0 || vertical != 0;
    }

    public void GetInputValuesTouch(Vector2 directionNorm, float strengthPrecentNorm)
    {
        inputTouchDetected = strengthPrecentNorm > 0;
        if(inputTouchDetected)
        {
            // Touch input is scaled by touchPositionOffsetMultiplier, so with the default 0.2 each
            // axis is at most 0.2. It therefore never passes axisDecreaseStartPoint, and the
            // diagonal reduction only ever affects axis input.
            touchPositionOffset = directionNorm * touchPositionOffsetMultiplier * strengthPrecentNorm;
        }

    }

    private void move()
    {
        if(inputDetected)
        {
            rigid.AddForce(calculateForce(horizontal, vertical));
        }
        else if(inputTouchDetected)
        {
            rigid.AddForce(calculateForce(touchPositionOffset.x, touchPositionOffset.y));
        }
    }


    private Vector2 calculateForce(float h, float v)
    {
        // Input above the threshold on both axes is divided down; with the defaults, (1,1) gives
        // (1,1)/1.7*11, about (6.47,6.47), instead of (11,11).
        if (Mathf.Abs(h) > axisDecreaseStartPoint && Mathf.Abs(v) > axisDecreaseStartPoint)
        {
            return new Vector2(h, v) / twoAxesInputDecreaser * speed;
        }

        return new Vector2(h, v) * speed;
    }

    public void Stop()
    {
        // Clears only the axis flag, which the next Update sets again from the axes; touch state
        // is left as it was.
        inputDetected = false;
        rigid.velocity = Vector2.zero;
        rigid.angularVelocity = 0;
    }
}
