/*
 * Marks a bonus spawn point with a type and a side; IsBonus accepts the requested type, and a
 * point typed None accepts any bonus.
 */
using UnityEngine;

class BonusPointView : ExtMonoBeh
    {
        [SerializeField]
        private BonusType _type;
        [SerializeField]
        private InOut _inOut;

        public InOut Side { get { return _inOut; } }
        public BonusType Bonus { get { return _type; } }

        public bool IsBonus(BonusType bonus)
        {
            return (_type == BonusType.None || _type == bonus);
        }
    }
