/*
 * Moves the player horizontally from the Move action while leaving vertical velocity to physics,
 * and mirrors the scale to face the direction of travel. OnMove caches the input, and FixedUpdate
 * applies it on each physics step.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class Player2DController : MonoBehaviour
{
    [Header("Movement")]
    [SerializeField] float moveSpeed = 5f;

    InputSystem_Actions controls;
    Vector2 moveInput;
    Rigidbody2D rb;

    void Awake()
    {
        controls = new InputSystem_Actions();
        rb = GetComponent<Rigidbody2D>();
    }

    void OnEnable()
    {
        controls.Player.Enable();
        controls.Player.Move.performed += OnMove;
        // Listening to canceled delivers a zero vector on release; without it, the last nonzero
        // input would keep the player moving.
        controls.Player.Move.canceled += OnMove;
    }

    void OnDisable()
    {
        controls.Player.Disable();
        controls.Player.Move.performed -= OnMove;
        controls.Player.Move.canceled -= OnMove;
    }

    void OnMove(InputAction.CallbackContext context)
    {
        moveInput = context.ReadValue<Vector2>();
    }

    /// <summary>
    /// With moveInput.x of 1 and moveSpeed of 5, horizontal velocity becomes 5, while y keeps
    /// whatever gravity or collisions produced.
    /// </summary>
    void FixedUpdate()
    {
        // 2D Movement works in X and Y plane
        rb.linearVelocity = new Vector2(moveInput.x * moveSpeed, rb.linearVelocity.y);
        // At zero input the last facing is kept; either branch overwrites any other scale on the
        // object with a magnitude of 1.25.
        if (moveInput.x > 0)
            transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
        else if (moveInput.x < 0)
            transform.localScale = new Vector3(-1.25f, 1.25f, 1.25f);
    }

}
