/*
 * Loads the scene named in sceneName, Level1 by default, when LoadFirstLevel is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartButton : MonoBehaviour
{
  [SerializeField] private string sceneName = "Level1";
  public void LoadFirstLevel()
  {
    SceneManager.LoadScene(sceneName);
  }
}
