/*
 * Each frame, copies the W, S, A and D key states onto the car's input flags, overwriting values
 * set elsewhere.
 */
using UnityEngine;

public class CarArrowInput : MonoBehaviour
{
    public Car controlledCar;
    
    void Update()
    {
        controlledCar.inputForward = Input.GetKey(KeyCode.W);
        controlledCar.inputBackward = Input.GetKey(KeyCode.S);
        controlledCar.inputLeft = Input.GetKey(KeyCode.A);
        controlledCar.inputRight = Input.GetKey(KeyCode.D);
    }
}
