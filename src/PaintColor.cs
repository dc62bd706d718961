/*
 * The three paint channels; this order matches the indices of the progress arrays.
 */
using UnityEngine;

public enum PaintColor { Red, Green, Blue }
