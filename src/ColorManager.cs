/*
 * Holds the player's paint progress for red, green and blue and shows it as one colour on the eye
 * sprite and the smoke particles. A pickup is routed to the matching channel's data, which counts
 * pickups and calls applyColor back only when its visible level moves. applyColor then shifts one
 * channel of the current colour by a fixed step. The instance is published in Awake and cleared on
 * destroy, while progress is built in Start, so getPaintProgress returns null before Start has
 * run.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorManager : MonoBehaviour
{
	void Awake ()
    {
        instance = this;
	}

    void Start ()
    {
        setColor(Color.black);
        // Built after Awake has set instance, so each SelfPaintColorData reads
        // amountOfPickupsToChangeColor from this manager as its sublevel limit.
        paintProgress = new SelfPaintColorData[3]{ new SelfPaintColorData(PaintColor.Red), 
                                                   new SelfPaintColorData(PaintColor.Green), 
                                                   new SelfPaintColorData(PaintColor.Blue) };
	}

    void OnDestroy()
    {
        instance = null;
    }

    public delegate void ChangeColorDelegate(bool increase, PaintColor paint);
    public static ColorManager instance;

    public ParticleSystem smoke;
    public SpriteRenderer eye;

    /// <summary>
    /// Each level change moves a channel by 1/colorDivider; with the default 3, three increases
    /// take a channel from 0 to 1.
    /// </summary>
    public float    colorDivider                    = 3;
	public  int     amountOfPickupsToChangeColor    = 1;
        
    private SelfPaintColorData[] paintProgress;
    private Color currentColor;


    public SelfPaintColorData[] getPaintProgress()
    {
        return paintProgress;
    }

    public void pickUpCollectablePaint(bool increase, PaintColor paint)
    {
        foreach (SelfPaintColorData color in paintProgress)
        {
            if (color.paint == paint)
            {
                // applyColor is passed as the callback, so the colour changes only when the
                // channel's visible level changes, not on every pickup.
                color.pickUpCollectable(increase, applyColor);

                if (increase)
                    SoundEventTrigger.instance.gainColor();
                else
                    SoundEventTrigger.instance.loseColor();

                break;
            }
        }
    }

    private void setColor(Color color)
    {
        eye.color = color;
        smoke.startColor = color;
        currentColor = color;
    }

    private void applyColor(bool increase, PaintColor paint)
    {
        switch (paint)
        {
            case PaintColor.Red:
                setColor(new Color(currentColor.r + ((increase)?(1f / colorDivider): (-1f / colorDivider)), 
                                    currentColor.g, 
                                    currentColor.b));
                break;
            case PaintColor.Green:
                setColor(new Color(currentColor.r, 
                                    currentColor.g + ((increase) ? (1f / colorDivider) : (-1f / colorDivider)), 
                                    currentColor.b));
                break;
            case PaintColor.Blue:
                setColor(new Color(currentColor.r, 
                                    currentColor.g, 
                                    currentColor.b + ((increase) ? (1f / colorDivider) : (-1f / colorDivider))));
                break;

        }
        SoundEventTrigger.instance.colorChange(paint);
    }
}
