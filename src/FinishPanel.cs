/*
 * Sets a progress slider each frame to the distance reported by the game controller.
 */
using UnityEngine;
using UnityEngine.UI;

class FinishPanel : ExtMonoBeh
{

    private Slider _progress;
    void Awake()
    {
        _progress = GetChild<Slider>("pb_finish");
    }

    void Update()
    {
        _progress.value = GameContext.Controller.GetDist();
    }
}
