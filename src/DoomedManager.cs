/*
 * Each frame sets the isDoomed meta flag to whether the killed counter has reached 8. A count of 7
 * gives false and 8 gives true.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class DoomedManager : MonoBehaviour
{
  void Update()
  {
    if (DialogueFlags.Instance.GetStoryFlag("killed") >= 8)
    {
      DialogueFlags.Instance.SetMetaFlag("isDoomed", true);
    }
    else
    {
      DialogueFlags.Instance.SetMetaFlag("isDoomed", false);
    }
  }
}
