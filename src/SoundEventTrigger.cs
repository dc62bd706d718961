/*
 * Receives gameplay sound events from the colour manager and the gate through a static instance
 * set in Awake. For now the handlers only log warnings or do nothing.
 */
using UnityEngine;

public class SoundEventTrigger : MonoBehaviour
{
    public static SoundEventTrigger instance;

    private sound_fx_controller sxfc;

    private AudioSource fxSource;

    void Awake()
    {
        // The most recent Awake wins; other scripts reach the handlers through this field.
        instance = this;
        sxfc = GetComponent<sound_fx_controller>();
        fxSource = GetComponent<AudioSource>();
    }

	void Start ()
    {
	
	}

    public void pickUpCollectable()
    {
        Debug.LogWarning("pickup!");

    }

    public void gainColor()
    {
        
    }

    public void loseColor()
    {
        
    }

    public void colorChange(PaintColor color)
    {
        Debug.LogWarning("bloop " + color.ToString());
    }

    public void colorApplied()
    {
        Debug.LogWarning("color applied!");
        
    }
}
