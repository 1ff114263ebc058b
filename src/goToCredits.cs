using UnityEngine;
using UnityEngine.SceneManagement;

public class goToCredits : MonoBehaviour
{
  /// <summary>
  /// This handler uses the 2D trigger callback, so it fires for the 2D player.
  /// </summary>
  void OnTriggerEnter2D(Collider2D other)
  {
    Debug.Log("Something entered!");

    if (other.CompareTag("Player"))
    {
      Debug.Log("Player detected!");
      SceneManager.LoadScene("Home");
    }
  }
}
