using UnityEngine;
using UnityEngine.SceneManagement;

public class goToCredits : MonoBehaviour
{
  /// <summary>
  /// This handler uses the 3D trigger callback, so it fires only for 3D colliders, not Rigidbody2D
  /// ones.
  /// </summary>
  void OnTriggerEnter(Collider other)
  {
    Debug.Log("Something entered!");

    if (other.CompareTag("Player"))
    {
      Debug.Log("Player detected!");
      SceneManager.LoadScene("Home");
    }
  }
}
