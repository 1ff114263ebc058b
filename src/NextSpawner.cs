/*
 * Reveals a parent's children one at a time on Interact presses, then leaves the scene. Awake
 * hides every child and clears isLast. While isLast is false, each press spawns the next child,
 * gated by isSpawned, which NPCBranchingDialogue's EndConversation clears. Once isLast is true, a
 * press ends the day and picks the scene from isLastDay and isDoomed. All of this coordination
 * goes through DialogueFlags.Instance.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class NextSpawner : MonoBehaviour
{
  [SerializeField] private GameObject parentObject;
  private Transform[] childObjects;
  private int currentIndex = 0;
  private InputSystem_Actions controls;
  [SerializeField] private string nextScene;


  void Awake()
  {
    // DialogueFlags.Instance must already exist here, for example when it persisted from an
    // earlier scene; otherwise this throws.
    DialogueFlags.Instance.SetMetaFlag("isLast", false);
    controls = new InputSystem_Actions();
    if (parentObject != null)
    {
      int childCount = parentObject.transform.childCount;
      childObjects = new Transform[childCount];
      for (int i = 0; i < childCount; i++)
      {
        childObjects[i] = parentObject.transform.GetChild(i);
        // Children are hidden up front; their hierarchy order is the spawn order.
        childObjects[i].gameObject.SetActive(false);
      }
    }
    else
    {
      Debug.LogError("Parent object is not assigned!");
    }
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
    Debug.Log("Is last: " + DialogueFlags.Instance.GetMetaFlag("isLast").ToString());

    // isLast can be turned on by a setMetaFlag dialogue action; until then, presses keep spawning.
    if (!DialogueFlags.Instance.GetMetaFlag("isLast"))
    {
      SpawnNext();
    }
    else
    {
      EndDay();
    }
  }

  private void SpawnNext()
  {
    // While isSpawned is true, presses do nothing. Press one shows child 0 and sets the flag;
    // child 1 appears only after a conversation end clears it.
    if (childObjects != null && currentIndex < childObjects.Length && !DialogueFlags.Instance.GetMetaFlag("isSpawned"))
    {
      DialogueFlags.Instance.SetMetaFlag("isSpawned", true);
      childObjects[currentIndex].gameObject.SetActive(true);
      Debug.Log("Spawned: " + childObjects[currentIndex].name);
      // currentIndex runs from 0 up to Length; at Length, presses only log.
      currentIndex++;
    }
    else if (childObjects != null && currentIndex >= childObjects.Length)
    {
      Debug.Log("All objects have been spawned!");
    }
  }

  private void EndDay()
  {
    Debug.Log("Is last day " + DialogueFlags.Instance.GetMetaFlag("isLastDay").ToString());
    Debug.Log("Is doomed" + DialogueFlags.Instance.GetMetaFlag("isDoomed").ToString());
    // Both flags must be true to take the fixed ending scene. isDoomed is kept in sync by
    // DoomedManager, so 8 or more kills on the last day take this branch.
    if (DialogueFlags.Instance.GetMetaFlag("isLastDay") && DialogueFlags.Instance.GetMetaFlag("isDoomed"))
    {
      Debug.Log("Bad ending");
      SceneManager.LoadScene("Office_day5.2");

    }
    else
    {
      SceneManager.LoadScene(nextScene);
    }
  }
}
