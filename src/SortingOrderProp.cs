/*
 * Assigns the renderer to the named sorting layer at start, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SortingOrderProp : MonoBehaviour
{
    public string layerName = "background";

	void Start ()
    {
        GetComponent<Renderer>().sortingLayerName = layerName;
	}
}
