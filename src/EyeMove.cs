/*
 * Shifts the eye locally by the player's input axes times mul, so it looks toward movement.
 */
using UnityEngine;

public class EyeMove : MonoBehaviour
{
    public Movement movement;
    public float mul = 0.5f;

    void Update()
    {
        transform.localPosition = new Vector2(movement.getHorizontal() * mul, movement.getVertical() * mul);
    }
}
