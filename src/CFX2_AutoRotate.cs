using UnityEngine;

public class CFX2_AutoRotate : MonoBehaviour
{
    /// <summary>
    /// Degrees per second per axis, applied in local space.
    /// </summary>
    public Vector3 speed = new Vector3(0f, 40f, 0f);

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(speed * Time.deltaTime);
    }
}
