/*
 * Serves blocks by stepping through the child block sets in sorted order, then cycling through the
 * sets flagged Infinity. Awake stores the single instance that the static accessors use, collects
 * every child set and sorts them by name. Each GetRandomBlock call advances a counter; once the
 * counter passes the current set's Count it moves to the next set. After the last ordered set,
 * _curSet becomes -1 and later calls draw from the infinity list, with Circle counting each
 * completed pass.
 */
using System.Collections.Generic;
using UnityEngine;

class ArcadeBlockStorage : ExtMonoBeh
    {
        private static ArcadeBlockStorage _instance;



        private readonly List<ArcadeBlockSet> _sets = new List<ArcadeBlockSet>();

        private readonly List<ArcadeBlockSet> _infinity = new List<ArcadeBlockSet>();

        /// <summary>
        /// _curSet indexes the sorted _sets, or is -1 once the ordered sets are used up; _curCount
        /// is shared by both phases.
        /// </summary>
        private int _curSet;
        private int _curInfSet;
        private int _curCount;

        private int _circle;

        public static int Circle { get { return _instance._circle; } }

        private void Awake()
        {
            _instance = this;

            var sets = GetComponentsInChildren<ArcadeBlockSet>();
            foreach (var set in sets)
            {
                _sets.Add(set);
                if(set.Infinity)
                    _infinity.Add(set);
            }

            // Orders sets by the number Helper.Parse yields from each name; names parsing to 2 and
            // 10 sort as 2 before 10.
            _sets.Sort((ArcadeBlockSet set0, ArcadeBlockSet set1) => { return Helper.Parse(set0.name) - Helper.Parse(set1.name); });
        }

        private ArcadeBlockView GetRandomBlock()
        {
            if (_curSet != -1)
            {
                ++_curCount;
                // The check is "greater than" and the counter restarts at 0, so every set after a
                // switch serves Count + 1 blocks (the switching call plus counts 1 to Count).
                if (_curCount > _sets[_curSet].Count)
                {
                    _curCount = 0;
                    ++_curSet;
                    if (_curSet >= _sets.Count)
                    {
                        _curSet = -1;
                        ++_circle;
                        Debug.LogError(_circle);
                    }
                }
            }

            if (_curSet != -1)
                return _sets[_curSet].GetBlock();

            ++_curCount;
            // With an empty infinity list, the counter still grows but no set is indexed, and null
            // is returned below.
            if (_infinity.Count > 0 && _curCount > _infinity[_curInfSet].Count)
            {
                _curCount = 0;
                ++_curInfSet;
                if (_curInfSet >= _infinity.Count)
                {
                    _curInfSet = 0;
                    ++_circle;
                    Debug.LogError(_circle);
                }
            }

            if (_infinity.Count <= 0)
                return null;

            return _infinity[_curInfSet].GetBlock();
        }

        public static ArcadeBlockView GetRandomEnv()
        {
            // Environment blocks always come from the first set in sorted order.
            return _instance._sets[0].GetBlock();
        }

        public static ArcadeBlockView GetBlock()
        {
            return _instance.GetRandomBlock();
        }

        public static void Reset()
        {
            // Restarts at index 1, so the first sorted set is not replayed; _curInfSet and _circle
            // keep their values.
            _instance._curSet = 1;
            _instance._curCount = 0;
        }
    }
