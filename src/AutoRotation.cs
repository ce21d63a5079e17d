using UnityEngine;

public class AutoRotation : MonoBehaviour
{

    public float angle;

    // Update is called once per frame
    void Update()
    {
        // Turns angle × fixedDeltaTime degrees about Z each rendered frame. For example, angle 90
        // at 0.02 gives 1.8°.
        transform.rotation *= Quaternion.Euler(0, 0, angle * Time.fixedDeltaTime);
    }
}
