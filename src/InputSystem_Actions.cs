using System;
using UnityEngine.InputSystem;

/// <summary>
/// The project's input actions: the UI map's pointer position, left click and right click on the
/// mouse.
/// </summary>
public class InputSystem_Actions : IDisposable
{
    public UIActions UI { get; } = new UIActions();

    public void Enable()
    {
        UI.Point.Enable();
        UI.Click.Enable();
        UI.RightClick.Enable();
    }

    public void Dispose()
    {
        UI.Point.Disable();
        UI.Click.Disable();
        UI.RightClick.Disable();
    }

    public class UIActions
    {
        public InputAction Point { get; } = new InputAction("Point", InputActionType.PassThrough, "<Mouse>/position");

        public InputAction Click { get; } = new InputAction("Click", InputActionType.Button, "<Mouse>/leftButton");

        public InputAction RightClick { get; } = new InputAction("RightClick", InputActionType.Button, "<Mouse>/rightButton");
    }
}
