// Stand-in for the car controller asset, which can't be had here: it tells the car's speed and does
// not drive.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    // The car's speed in km/h, from its Rigidbody's velocity.
    public float speed => GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
}
