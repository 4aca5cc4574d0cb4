using UnityEngine;

/// <summary>
/// Simple script that stops its emission and disables its CFX3_Demo_Translate script.
/// Attach to a looped particle systems with a CFX3_Demo_Translate.
/// </summary>

[RequireComponent(typeof(ParticleSystem))]
public class CFX3_AutoStopLoopedEffect : MonoBehaviour
{
    /// <summary>
    /// How long an effect should live.
    /// </summary>
    public float effectDuration = 2.5f; //in seconds

    float d;


    /// <summary>
    /// Each enable restarts the countdown from effectDuration.
    /// </summary>
    void OnEnable()
    {
        d = effectDuration;
    }


    void Update()
    {
        // When d first drops to zero or below, emission stops, children included, and the
        // translate script is turned off. A non-positive duration skips all of this.
        if (d > 0f)
        {
            d -= Time.deltaTime;
            if (d <= 0f)
            {
                GetComponent<ParticleSystem>().Stop(true);
                var translate = gameObject.GetComponent<CFX3_Demo_Translate>();
                if (translate != null)
                    translate.enabled = false;
            }
        }
    }
}
