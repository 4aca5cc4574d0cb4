/*
 * A road segment whose depth position can be read and set through Pos, showing one randomly chosen
 * variant node.
 */
using UnityEngine;
using VacuumShaders.CurvedWorld;

class RoadChunk : ExtMonoBeh
{
    public GameObject[] Nodes = new GameObject[1];

    private Transform _self;

    void Awake()
    {
        _self = this.transform;
    }

    public float Pos
    {
        get { return _self.position.z; }
        set
        {
            Vector3 v = _self.position;
            v.z = value;
            _self.position = v;
        }
    }

    /// <summary>
    /// The int overload of Random.Range excludes its maximum, so idx runs from 0 to Length-1 and
    /// exactly one node stays active.
    /// </summary>
    public void Randomize()
    {
        int idx = Random.Range(0, Nodes.Length);
        for (int i = 0; i < Nodes.Length; i++)
        {
            Nodes[i].SetActive(i == idx);
        }
    }
}
