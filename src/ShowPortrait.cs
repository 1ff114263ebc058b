/*
 * At Start, keeps this object active only if the named meta flag is true; a missing flag hides it.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class ShowPortrait : MonoBehaviour
{
  [SerializeField] private string flag;

  void Start()
  {
    if (DialogueFlags.Instance.GetMetaFlag(flag))
    {
      gameObject.SetActive(true);
    }
    else
    {
      gameObject.SetActive(false);
    }
  }
}
