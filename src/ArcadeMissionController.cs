/*
 * Resets a mission view to the origin on setup, then on each curve update shifts it backward along
 * z by the distance travelled.
 */
using UnityEngine;
using VacuumShaders.CurvedWorld;

class ArcadeMissionController : RunnerController
{
    private GameObject _missionView;
    public ArcadeMissionController(CurvedWorld_Controller curve) : base(curve)
    {
    }

    public void SetView(GameObject view)
    {
        // Must be called before setup or any curve update, since both dereference this view.
        _missionView = view;
    }

    protected override void OnSetup()
    {
        base.OnSetup();
        _missionView.transform.position = Vector3.zero;
    }

    protected override void OnUpdateCurves(float dt, float vel)
    {
        base.OnUpdateCurves(dt, vel);
        // For example, dt 0.02 and vel 10 give 0.2, so the view moves 0.2 toward negative z.
        var dist = dt * vel;
        _missionView.transform.position -= Vector3.forward * dist;
    }
}
