/*
 * Moves a block of obstacles toward negative z each frame by its own speed plus the player's
 * speed, and updates, hands out or pauses sound on only its visible child obstacles.
 */
using System.Collections.Generic;
using UnityEngine;

class BlockView : ExtMonoBeh
{

    ObstacleView[] _obstacles;
    Transform _self;

    [SerializeField]
    float _speed = 6f;
    void Awake()
    {
        _self = transform;
        _obstacles = GetComponentsInChildren<ObstacleView>();
    }

    public void DoUpdate(float dt, float playerSpeed)
    {
        // At dt 0.1 and player speed 4, the block moves 1 unit back.
        _self.position -= new Vector3(0, 0, dt * (_speed+ playerSpeed));

        for (int i = 0; i < _obstacles.Length; i++)
        {
            if (_obstacles[i].Visible)
            {
                _obstacles[i].DoUpdate(dt);
            }
        }
    }

    public void GetObstacles(CarType type, List<ObstacleView> obstacles)
    {
        for (int i = 0; i < _obstacles.Length; i++)
        {
            if (_obstacles[i].CarType == type)
            {
                obstacles.Add(_obstacles[i]);
                // Hidden so DoUpdate and sound pausing skip obstacles handed to the caller.
                _obstacles[i].Visible = false;
            }
        }
    }

    public void CarsSoundPause(bool pause)
    {
        for (int i = 0; i < _obstacles.Length; i++)
        {
            if (_obstacles[i].Visible)
            {
                _obstacles[i].CarsSoundPause(pause);
            }
        }
    }
}
