/*
 * A placeable block with a weight, a score, a z position and bonus spawn points. Awake sorts the
 * child BonusPointView points into entry and exit lists, placing Free points in both.
 * GetRandomOutPoint and GetRandomInPoint use the same algorithm: return null unless some point
 * accepts the bonus. Otherwise they sweep the list in order, accepting each matching point with a
 * chance that doubles after every sweep.
 */
using System.Collections.Generic;
using UnityEngine;

class ArcadeBlockView : ExtMonoBeh
    {
        [SerializeField]
        private int _weight = 10;
        [SerializeField]
        private int _score = 50;

        private Transform _self;

        private readonly List<BonusPointView> _inPoints = new List<BonusPointView>();
        private readonly List<BonusPointView> _outPoints = new List<BonusPointView>();

        private void Awake()
        {
            _self = transform;
            var points = GetComponentsInChildren<BonusPointView>();
            for (int i = 0; i < points.Length; ++i)
            {
                // A Free point is added to both lists, so one point can serve either side.
                if(points[i].Side == InOut.Free || points[i].Side == InOut.In)
                   _inPoints.Add(points[i]);
                if (points[i].Side == InOut.Free || points[i].Side == InOut.Out)
                    _outPoints.Add(points[i]);
            }
        }

        public int Weight { get { return _weight; } }
        public int Score { get { return _score; } }

        /// <summary>
        /// Reads and writes only the world z, leaving x and y as they are.
        /// </summary>
        public float Pos { get { return _self.position.z; } set { var temp = _self.position; temp.z = value; _self.position = temp; } }

        public BonusPointView GetRandomOutPoint(BonusType bonus)
        {
            if (_outPoints.Count == 0)
                return null;

            bool has = false;
            for (int i = 0; i < _outPoints.Count; ++i)
            {
                if (_outPoints[i].IsBonus(bonus))
                {
                    has = true;
                    break;
                }
            }

            if (!has)
                return null;

            int chance;
            // Example: with 4 points the chance is 25, then 50, 100 and 200; Random.Range(0, 100)
            // yields 0 to 99, so once the chance reaches 100 the first matching point is always
            // taken, and earlier points win more often.
            for (chance = 100 / _outPoints.Count; chance < 201; chance *= 2)
            {
                for (int i = 0; i < _outPoints.Count; ++i)
                {
                    if (_outPoints[i].IsBonus(bonus) && UnityEngine.Random.Range(0, 100) <= chance)
                        return _outPoints[i];
                }
            }

            return null;
        }

        public BonusPointView GetRandomInPoint(BonusType bonus)
        {
            if (_inPoints.Count == 0)
                return null;

            bool has = false;
            for (int i = 0; i < _inPoints.Count; ++i)
            {
                if (_inPoints[i].IsBonus(bonus))
                {
                    has = true;
                    break;
                }
            }

            if (!has)
                return null;

            int chance;
            // Same chance schedule as GetRandomOutPoint, applied to the entry points.
            for (chance = 100 / _inPoints.Count; chance < 201; chance *= 2)
            {
                for (int i = 0; i < _inPoints.Count; ++i)
                {
                    if (_inPoints[i].IsBonus(bonus) && UnityEngine.Random.Range(0, 100) <= chance)
                        return _inPoints[i];
                }
            }

            return null;
        }
    }
