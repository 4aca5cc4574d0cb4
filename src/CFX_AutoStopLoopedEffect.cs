/*
 * Counts effectDuration down from each enable and, when it runs out, stops the particle system
 * with its children and disables an attached CFX_Demo_Translate, if there is one.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
    /// <summary>
    /// How long an effect should live.
    /// </summary>
    public float effectDuration = 2.5f; //in seconds

    float d;


    void OnEnable()
    {
        d = effectDuration;
    }


    void Update()
    {
        // Once d reaches zero or below it is not counted again, so the stop happens once per
        // enable.
        if (d > 0f)
        {
            d -= Time.deltaTime;
            if (d <= 0f)
            {
                GetComponent<ParticleSystem>().Stop(true);
                var translate = gameObject.GetComponent<CFX_Demo_Translate>();
                if (translate != null)
                    translate.enabled = false;
            }
        }
    }
}
