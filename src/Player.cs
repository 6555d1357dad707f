/*
 * Cycles the player's mode, enables only the skills on this object whose mode matches, then
 * announces the new mode.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class Player : GameEntity
{
    private ModeType _mode;
    public UnityEvent<ModeType> OnModeChange = new UnityEvent<ModeType>();


    private ISkill[] skills;
    private protected override void Start() {
        base.Start();
        // Filled in Start, so ChangeMode needs Start to have run.
        skills = transform.GetComponents<ISkill>();
    }

    public void ChangeMode() {
        if (_isPaused) {
            return;
        }

        int value = (int)_mode;
        value++;
        // With three ModeType names, going past index 2 wraps to 0.
        if (value >= Enum.GetNames(typeof(ModeType)).Length) {
            value = 0;
        }

        _mode = (ModeType)value;
        foreach (var element in skills) {
            element.isEnabled = element.GetMode() == _mode;
        }

        OnModeChange?.Invoke(_mode);
        Debug.Log("mode " + _mode.ToString());
    }

}
