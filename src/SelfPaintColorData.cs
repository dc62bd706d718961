/*
 * Tracks one paint channel as a visible level from 0 to maxPaintLevel, driven by a count of
 * pickups. Each change of the visible level is reported through a callback.
 */
using UnityEngine;
using System;

[Serializable]
public class SelfPaintColorData
{
    public const int maxPaintLevel = 3;

    public PaintColor paint;

    public  int visiblePaintlevel;
    [HideInInspector]
    public  int paintSubLevel;
    private int maxPaintSublevel = 5;

    public SelfPaintColorData()
    {

    }

    public SelfPaintColorData(PaintColor paint)
    {
        this.paint = paint;

        visiblePaintlevel = paintSubLevel = 0;

        // The sublevel limit comes from the colour manager when one exists, else 0, and with a
        // limit of 0 every pickup moves the visible level.
        if (ColorManager.instance != null)
            maxPaintSublevel = ColorManager.instance.amountOfPickupsToChangeColor;
        else
            maxPaintSublevel = 0;
    }

    public void pickUpCollectable(bool increase, ColorManager.ChangeColorDelegate OnColorChange)
    {
        Debug.Log(string.Format("color {0} level {1} sublevel {2}", paint, visiblePaintlevel, paintSubLevel));
        if (increase == true)
        {
            paintSubLevel++;
            // The level rises once the count exceeds the limit, so a limit of 1 takes two pickups:
            // the count reaches 1, then 2 > 1.
            if (paintSubLevel > maxPaintSublevel)
            {
                visiblePaintlevel++;

                if (visiblePaintlevel <= maxPaintLevel)
                {
                    paintSubLevel = 0;
                    OnColorChange(increase, paint);
                }
                else
                {
                    // At the top, the level and count are clamped and no callback fires.
                    visiblePaintlevel = maxPaintLevel;
                    paintSubLevel = maxPaintSublevel;
                }
            }
        }
        else
        {
            paintSubLevel--;
            if (paintSubLevel < 0)
            {
                visiblePaintlevel--;

                // A drop that stays at or above 0 refills the count to the limit; going below 0
                // resets both to 0 without a callback.
                if (visiblePaintlevel > -1)
                {
                    paintSubLevel = maxPaintSublevel;
                    OnColorChange(increase, paint);
                }
                else
                    visiblePaintlevel = paintSubLevel = 0;
            }
        }

    }
}
