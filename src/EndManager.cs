/*
 * Loads nextScene on Interact presses, but only from the second press onward.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class EndManager : MonoBehaviour
{
  [SerializeField] private string nextScene;

  private InputSystem_Actions controls;
  private bool pressedOnce = false;

  void Awake()
  {
    // Created in Awake because OnEnable, which runs after it, subscribes to these actions.
    controls = new InputSystem_Actions();
  }

  void OnEnable()
  {
    controls.Player.Enable();
    controls.Player.Interact.performed += OnNext;
  }

  void OnDisable()
  {
    controls.Player.Disable();
    controls.Player.Interact.performed -= OnNext;
  }

  private void OnNext(InputAction.CallbackContext context)
  {
    Debug.Log("E pressed");
    if (pressedOnce)
    {
      SceneManager.LoadScene(nextScene);

    }
    // Set after the check, so the first press only arms the handler and the second one loads.
    pressedOnce = true;
  }
}
