/*
 * Keeps a single HUD canvas that toggles a colour bar and an on-screen joystick whose stick moves
 * inside a frame. Awake looks up the children by path, so Start and the public methods rely on it
 * having run on the surviving instance. The joystick starts hidden.
 */
using UnityEngine;

public class GUICanvas : MonoBehaviour
{
    private static GUICanvas instance;

    private Transform colorBarTr;

    private Transform joystickTr;
    private float joystikFrameSize;
    private RectTransform joystickStickRTr;

    private void Awake()
    {
        // A second canvas destroys itself and stops, so the first stays the instance.
        if(instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;

        colorBarTr = transform.Find("Panel/ColorBar");

        joystickTr = transform.Find("Panel/Joystick");
        Transform joystickFrameTr = joystickTr.Find("Frame");
        joystikFrameSize = joystickFrameTr.GetComponent<RectTransform>().sizeDelta.x;
        joystickStickRTr = joystickFrameTr.Find("Stick").GetComponent<RectTransform>();
    }

    private void Start ()
    {
        EnableColorBar(true);
        EnableJoystick(false);
    }

    public void EnableColorBar(bool enable)
    {
        colorBarTr.gameObject.SetActive(enable);
    }

    public void EnableJoystick(bool enable)
    {
        joystickTr.gameObject.SetActive(enable);
        if(enable)
        {
            joystickStickRTr.anchoredPosition = Vector2.zero;
        }
    }

    public void RefreshJoystick(Vector2 directionNorm, float strengthPrecentNorm)
    {
        // The stick reaches at most half the frame width from the centre; a frame 200 wide at full
        // strength puts it 100 units along the direction.
        joystickStickRTr.anchoredPosition = directionNorm * joystikFrameSize / 2 * strengthPrecentNorm;
    }
}
