using UnityEngine.InputSystem;

// The project's input actions. Unity generates this class from the input actions asset; here it is
// written by hand with only what the scripts call. Each instance owns its own Player map.
public class InputSystem_Actions
{
    public PlayerActions Player { get; } = new PlayerActions();

    public class PlayerActions
    {
        public InputAction Move { get; } = new InputAction("Move");
        public InputAction Interact { get; } = new InputAction("Interact");

        public void Enable()
        {
            Move.Enable();
            Interact.Enable();
        }

        public void Disable()
        {
            Move.Disable();
            Interact.Disable();
        }
    }
}
