/*
 * Base class for objects the player uses by pressing Interact while inside their 2D trigger.
 * Trigger enter and exit from a Player-tagged collider toggle the in-range flag and the prompt
 * canvas. The input callback calls the virtual Interact only while the player is in range, and
 * subclasses override Interact to supply the effect. Each instance builds and enables its own
 * input action set.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class Interactions : MonoBehaviour
{
    InputSystem_Actions controls;
    public GameObject promptCanvas;
    public string prompt = "⬆️";

    /// <summary>
    /// Only the two trigger callbacks change this, so without a trigger overlap Interact is never
    /// reached.
    /// </summary>
    bool isInRange = false;

    void Awake()
    {
        // Built in Awake because OnEnable, which runs next, needs the actions to exist.
        controls = new InputSystem_Actions();
        if (promptCanvas != null)
        {
            promptCanvas.SetActive(false);
        }

    }

    void OnEnable()
    {
        controls.Player.Enable();
        controls.Player.Interact.performed += OnInteract;
    }

    void OnDisable()
    {
        controls.Player.Disable();
        // Unsubscribing means a disabled object ignores presses even if the player is still in
        // range.
        controls.Player.Interact.performed -= OnInteract;
    }

    void OnInteract(InputAction.CallbackContext context)
    {
        if (isInRange)
        {
            Interact();
        }
    }

    public virtual void Interact()
    {
        Debug.Log("Interacted with " + gameObject.name);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            isInRange = true;
            ShowPrompt();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            isInRange = false;
            HidePrompt();
        }
    }

    void ShowPrompt()
    {
        if (promptCanvas != null)
        {
            promptCanvas.SetActive(true);
        }
    }

    void HidePrompt()
    {
        if (promptCanvas != null)
        {
            promptCanvas.SetActive(false);
        }
    }

}
