/*
 * Feeds the Rigidbody2D's horizontal speed into the Animator's speed parameter every frame.
 */
using UnityEngine;

public class CharacterAnimationController : MonoBehaviour
{
    Animator animator;
    Rigidbody2D rb;

    void Awake()
    {
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        // Abs makes leftward motion count too: a velocity of -3 gives 3.
        animator.SetFloat("speed", Mathf.Abs(rb.linearVelocity.x)); // speed > 0.01 → Run , Else To Idle
    }
}
