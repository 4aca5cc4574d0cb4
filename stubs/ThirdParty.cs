// Stand-ins for third-party assets and SDKs (not rebuilt):
// - VacuumShaders.CurvedWorld.CurvedWorld_Controller (Curved World asset): a renderer setting; keeps the pivot and the last bend.
// - CFX_Demo_Translate, CFX3_Demo_Translate (Cartoon FX demo scripts): empty behaviours.
// - Stores.InappManager (the publisher SDK's store). Billing stand-in, no store is rebuilt:
//     InappManager.instance.Purchase(sku, (transactionId, paid) => ...) answers at once; unpaid by default
//     (transactionId null, paid false). Only a test sets InappManager.AnswerPaid = true to have it answer
//     paid with a fresh transaction id. RestorePurchase() finds nothing to restore.
using System;
using UnityEngine;

namespace VacuumShaders.CurvedWorld
{
    public class CurvedWorld_Controller : MonoBehaviour
    {
        public Transform pivotPoint;

        /// <summary>The last bend passed to <see cref="SetBend"/>.</summary>
        public Vector3 Bend { get; private set; }

        public void SetBend(Vector3 bend) => Bend = bend;
    }
}

public class CFX_Demo_Translate : MonoBehaviour { }

public class CFX3_Demo_Translate : MonoBehaviour { }

namespace Stores
{
    public class InappManager
    {
        public static readonly InappManager instance = new InappManager();

        /// <summary>Set only by tests: purchases answer paid. Off, the store answers unpaid.</summary>
        public static bool AnswerPaid;

        /// <summary>Calls back once with (transactionId, paid): a fresh id when paid, null when not.</summary>
        public void Purchase(string sku, Action<string, bool> onResult)
        {
            Debug.Log("InappManager.Purchase " + sku + (AnswerPaid ? ": paid" : ": unpaid"));
            onResult(AnswerPaid ? Guid.NewGuid().ToString("N") : null, AnswerPaid);
        }

        /// <summary>No earlier purchases exist, so nothing is restored and nothing is called back.</summary>
        public void RestorePurchase() => Debug.Log("InappManager.RestorePurchase: nothing to restore");
    }
}
