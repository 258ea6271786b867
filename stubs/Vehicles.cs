// Stand-in for Realistic Car Controller: no vehicle physics are rebuilt. The car controller keeps
// whether the player may drive it and the gas input and speed that its driving would set; the RCC
// camera keeps the car it follows.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl;
    public float gasInput;
    public float speed;
}

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;
}
