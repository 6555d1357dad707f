/*
 * Reads pointer input each unpaused frame: a click raises OnChangeMode and a right click raises
 * OnRightClick. When the pointer has moved, it casts a ray from the main camera through the
 * pointer and reports the point of a hit on an object tagged Ground.
 */
using UnityEngine;
using UnityEngine.Events;

public class InputPlayer : GameEntity
{
    private InputSystem_Actions _inputAction;
    
    public UnityEvent<Vector3> OnUpdatePositionGround = new UnityEvent<Vector3>();
    
    public UnityEvent OnChangeMode = new UnityEvent();
    
    public UnityEvent OnRightClick = new UnityEvent();

    private Camera _camera;

    private Vector2 _oldMousePosition;

    private protected override void Start()
    {
        base.Start();
        _inputAction = new InputSystem_Actions();
        _inputAction.Enable();

        _camera = Camera.main;
    }

    private protected override void OnDestroy()
    {
        base.OnDestroy();
        _inputAction?.Dispose();
    }

    private void Update()
    {
        if(_isPaused)
        {
            return;
        }

        Vector2 mousePos = _inputAction.UI.Point.ReadValue<Vector2>();

        if(_inputAction.UI.Click.WasPressedThisFrame())
        {
            OnChangeMode?.Invoke();        
        }

        if(_inputAction.UI.RightClick.WasPressedThisFrame())
        {
            OnRightClick?.Invoke();    
        }

        // Clicks are read before this early return, so they still register while the pointer is
        // still.
        if (Vector2.Distance(mousePos, _oldMousePosition) < 0.01f)
        {
            return;
        } 

        RaycastHit[] hits = Physics.RaycastAll(_camera.ScreenPointToRay(mousePos));
        
        if(hits.Length > 0)
        {
            // RaycastAll does not sort hits by distance, so the reported ground point is whichever
            // Ground hit the array lists first.
            foreach(var raycastHit in hits)
            {
                if(raycastHit.collider)
                if(raycastHit.collider.gameObject.CompareTag("Ground"))
                {
                    OnUpdatePositionGround?.Invoke(raycastHit.point);
                    break;
                }
            }
        }
        
        // Skipped on the still-pointer return above, so movement is measured from the last
        // position that led to a raycast.
        _oldMousePosition = mousePos;
    }
}
