using UnityEngine;

public class AutoRotation : MonoBehaviour
{

    public float angle;

    // Update is called once per frame
    void Update()
    {
        // Turns angle degrees a second about Z, scaled by the frame's time. For example, angle 90
        // at 0.02 s a frame gives 1.8°.
        transform.rotation *= Quaternion.Euler(0, 0, angle * Time.deltaTime);
    }
}
