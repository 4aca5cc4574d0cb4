/*
 * Picks a weighted random block from the child block templates and reuses pooled clones of it.
 * Awake collects the child ArcadeBlockView templates, gives each an empty pool list and sums their
 * weights. The public GetBlock rolls a number below that total and walks a running sum of weights
 * to choose a template. The private overload then returns a pooled clone that is not visible, or
 * makes a new one.
 */
using System.Collections.Generic;
using UnityEngine;


class ArcadeBlockSet : ExtMonoBeh
    {
        [SerializeField]
        private int _count = 5;

        [SerializeField]
        private bool _infinity;

        public int Count { get { return _count; } }
        public bool Infinity { get { return _infinity; } }

        private ArcadeBlockView[] _blocks;

        private int _weights;

        /// <summary>
        /// Pools of clones keyed by their child template; clones are detached from this object, so
        /// they never join _blocks.
        /// </summary>
        private readonly Dictionary<ArcadeBlockView, List<ArcadeBlockView>> _cache = new Dictionary<ArcadeBlockView, List<ArcadeBlockView>>();

        private void Awake()
        {
            _blocks = GetComponentsInChildren<ArcadeBlockView>();
            for (int i = 0; i < _blocks.Length; ++i)
            {
                var block = _blocks[i];
                _cache.Add(block, new List<ArcadeBlockView>());
                _weights += block.Weight;
            }
        }

        private ArcadeBlockView GetBlock(ArcadeBlockView sample)
        {
            var list = _cache[sample];
            for (int i = 0; i < list.Count; ++i)
            {
                if (!list[i].Visible)
                    return list[i];
            }

            // Only reached when every pooled clone is visible; the new clone is unparented and
            // added to the pool.
            sample = sample.Clone<ArcadeBlockView>();
            sample.transform.SetParent(null);
            sample.transform.localPosition = Vector3.zero;
            list.Add(sample);
            return sample;
        }

        public ArcadeBlockView GetBlock()
        {
            ArcadeBlockView res = null;
            // Example: weights 10 and 30 give a total of 40; a roll of 25 passes the first entry
            // (cur 10) and stops at the second (cur 40).
            int val = UnityEngine.Random.Range(0, _weights);
            int cur = 0;
            for (int i = 0; i < _blocks.Length; ++i)
            {
                cur += _blocks[i].Weight;
                if (val < cur)
                {
                    res = GetBlock(_blocks[i]);
                    res.Visible = true;
                    break;
                }
            }

            // Reached when no entry matched, e.g. a total weight of 0, where Random.Range(0, 0)
            // returns 0 and no cur exceeds it; this path does not set Visible.
            if (res == null)
                res = GetBlock(_blocks[0]);

            return res;
        }
    }
