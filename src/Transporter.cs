/*
 * Carries transportable objects in fixed slots and hands them over to need areas. On a trigger
 * entry while not paused, deliveries are tried first and then a pickup; only the pickup needs the
 * skill enabled. _transportableToSlot tracks which slot holds each item, and CheckMode drops
 * everything for any mode other than Transport.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class Transporter : GameEntity, ISkill
{
    /// <summary>
    /// Starts false, so nothing is picked up until isEnabled is set.
    /// </summary>
    private bool _isEnable;

    private ModeType _mode = ModeType.Transport;
    public UnityEvent OnTransporter = new UnityEvent();

    [SerializeField] private TransportSlot[] _placeTransporter;
    private Dictionary<ITransportable, TransportSlot> _transportableToSlot = new Dictionary<ITransportable, TransportSlot>();

    public bool isEnabled {
        get { return _isEnable; }
        set { _isEnable = value; }
    }
    public ModeType GetMode() {
        return _mode;
    }

    private void OnTriggerEnter(Collider other) {
        if (_isPaused) {
            return;
        }
        CheckNeed(other);
        StartTransportation(other);
    }

    private void CheckNeed(Collider other) {
        if (other.gameObject.CompareTag("NeedArea") && other.TryGetComponent<INeedArea>(out var needArea)) {
            var needs = needArea.GetNeeds();
            // Needs are checked from last to first, each receiving at most one item per trigger
            // entry.
            for (int i = needs.Length - 1; i >= 0; i--) {
                // An item matches when its need type has the same runtime type and Equals the
                // need's type; the first match in dictionary enumeration order is used.
                var need = needs[i];
                // заполнена ли зона
                if (!need.isComplete && need.needType != null && need.amount > 0) {
                    // Есть ли такие компоненты в трансопртировщике
                    if (_transportableToSlot.Any(key => key.Key.GetTypeNeed().GetType() == need.needType.GetType() && key.Key.GetTypeNeed().Equals(need.needType))) {
                        // выбераем первый такой компонент
                        var transportable = _transportableToSlot.First(key => key.Key.GetTypeNeed().GetType() == need.needType.GetType() && key.Key.GetTypeNeed().Equals(need.needType)).Key;
                        if (transportable != null) {
                            // очищаем слот и тд
                            _transportableToSlot[transportable].Clear();
                            // The slot is freed, the item goes to the area's transform, the need
                            // count drops by one and tracking is removed.
                            transportable.EndTransport(other.transform);
                            need.amount--;
                            _transportableToSlot.Remove(transportable);
                        }
                    }
                }
            }
        }
    }

    private void StartTransportation(Collider other) {
        if (!_isEnable)
            return;

        if (other.TryGetComponent<ITransportable>(out var transportable)) {
            if (!transportable.GetTrueTransport())
                return;

            // Takes the first slot not marked blocked and blocks it at once.
            TransportSlot trSlot = null;
            foreach (var slot in _placeTransporter) {
                if (slot.isBlock != true) {
                    trSlot = slot;
                    trSlot.isBlock = true;
                    break;
                }
            }

            // With every slot full the item is not taken, yet OnTransporter still fires below.
            if (trSlot != null) {
                transportable.StartTransport(trSlot.place);
                trSlot.transportable = transportable;
                    _transportableToSlot.Add(transportable, trSlot);
            }
                
            
            OnTransporter?.Invoke();
        } 
    }

    public void CheckMode(ModeType mode) {
        if (mode != ModeType.Transport) {
            Drop();
        }
    }

    public void Drop() {
        // Entries are cleared after the loop because changing a dictionary while enumerating it
        // throws.
        foreach (var transportable in _transportableToSlot.Keys) {
            _transportableToSlot[transportable].Clear();
            transportable.Drop();
        }
        _transportableToSlot.Clear();
    }
}

[System.Serializable]
public class TransportSlot {
    /// <summary>
    /// True while the slot holds an item; Clear frees it.
    /// </summary>
    public bool isBlock;
    public Transform place;
    public ITransportable transportable;

    public void Clear() {
        isBlock = false;
        transportable = null;
    }
}
