/*
 * Gives a gate a target colour made of three paint levels, set in the inspector or rolled at
 * random in Start, and shows it as the particle colour. When something enters its trigger, the
 * gate compares the colour manager's current progress with its own levels. Only if every level
 * matches and the entrant is on the player layer does it pass the level and raise the applied
 * sound event.
 */
using UnityEngine;

public class ColorGate : MonoBehaviour {

    public SelfPaintColorData[] colorData = new SelfPaintColorData[3]{new SelfPaintColorData(PaintColor.Red), 
                                                                      new SelfPaintColorData(PaintColor.Green), 
                                                                      new SelfPaintColorData(PaintColor.Blue) };
    public  bool                randomColor;
    public  ParticleSystem      boja;

	void Start ()
    {
        if(randomColor)
        {
            colorData = generateRandomColor();
        }

        setGateColor(colorData);
	}

    private void setGateColor(SelfPaintColorData[] colorData)
    {
        // Each level becomes a 0 to 1 channel by dividing by maxPaintLevel, so levels 3, 0, 1 give
        // red 1, green 0 and blue about 0.33.
        float r = ((float)colorData[0].visiblePaintlevel) / SelfPaintColorData.maxPaintLevel;
        float g = ((float)colorData[1].visiblePaintlevel) / SelfPaintColorData.maxPaintLevel;
        float b = ((float)colorData[2].visiblePaintlevel) / SelfPaintColorData.maxPaintLevel;
        print(string.Format("{0} {1} {2}", r, g, b));
        boja.startColor = new Color(r, g, b);
    }

    private SelfPaintColorData[] generateRandomColor()
    {
        SelfPaintColorData[] data = new SelfPaintColorData[3]{new SelfPaintColorData(PaintColor.Red), 
                                                            new SelfPaintColorData(PaintColor.Green), 
                                                            new SelfPaintColorData(PaintColor.Blue) };
        // Random.Range with int arguments excludes its upper bound, so each level is 0, 1 or 2 and
        // never maxPaintLevel.
        data[0].visiblePaintlevel = Random.Range(0, SelfPaintColorData.maxPaintLevel);
        data[1].visiblePaintlevel = Random.Range(0, SelfPaintColorData.maxPaintLevel);
        data[2].visiblePaintlevel = Random.Range(0, SelfPaintColorData.maxPaintLevel);
        return data;
    }

    void OnTriggerEnter2D(Collider2D trigger)
    {
        SelfPaintColorData[] progress = ColorManager.instance.getPaintProgress();
        for (int i = 0; i < progress.Length; i++)
        {
            // Compares by index, so both arrays must list Red, Green and Blue in the same order;
            // the first mismatch ends the check before the layer test.
            if (progress[i].visiblePaintlevel != colorData[i].visiblePaintlevel)
                return;
        }


        if (trigger.gameObject.layer == LayerMask.NameToLayer("player"))
        {
            GameManger.instance.passLevel();
            SoundEventTrigger.instance.colorApplied();
        }
    }
}
