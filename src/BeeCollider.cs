/*
 * Relays trigger enter and exit to optional callbacks, passing the serialized type so one listener
 * can tell colliders apart.
 */
using UnityEngine;
using UnityEngine.Events;

class BeeCollider : ExtMonoBeh
{
    [SerializeField]
    BeeColliderType _type;
    public UnityAction<BeeColliderType, Collider> OnCollide;
    public UnityAction<BeeColliderType, Collider> OnExit;

    void OnTriggerEnter(Collider col) {
        // No subscriber means no call.
        if (OnCollide != null)
        {
            OnCollide(_type, col);
        }
    }

    void OnTriggerExit(Collider col) {
        if (OnExit != null)
        {
            OnExit(_type, col);
        }
        
    }
}
