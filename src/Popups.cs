/*
 * Each interaction in range flips a panel between shown and hidden; the panel starts hidden.
 */
using UnityEngine;

public class Popups : Interactions
{
  /// <summary>
  /// Tracks the panel's state, so if other code toggles the panel, the next press can repeat the
  /// current state.
  /// </summary>
  private bool hasOpen = false;
  public GameObject dialoguePanel;

  void Start()
  {
    dialoguePanel.SetActive(false);
  }

  public override void Interact()
  {
    if (!hasOpen)
    {
      dialoguePanel.SetActive(true);
      hasOpen = true;
    }
    else
    {
      dialoguePanel.SetActive(false);
      hasOpen = false;
    }
  }
}
