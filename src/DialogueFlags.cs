/*
 * Keeps game-wide flags in one object that persists across scene loads: integer story counters and
 * boolean meta flags. The first instance seeds three counters and survives; any later copy
 * destroys itself. Other scripts read and write only through Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogueFlags : MonoBehaviour
{
  public static DialogueFlags Instance;

  void Awake()
  {
    if (Instance == null)
    {
      Instance = this;
      DontDestroyOnLoad(gameObject);
      // Seeding is required because SetStoryFlag uses +=, which throws KeyNotFoundException for a
      // key that was never added.
      storyFlags["spared"] = 0;
      storyFlags["killed"] = 0;
      storyFlags["days"] = 0;
    }
    else
    {
      Destroy(gameObject);
    }
  }

  private Dictionary<string, int> storyFlags = new Dictionary<string, int>();

  private Dictionary<string, bool> metaFlags = new Dictionary<string, bool>();

  public void SetStoryFlag(string flagName)
  {
    storyFlags[flagName] += 1;
    Debug.Log($"Set flag '{flagName}' to {storyFlags[flagName]}");
  }

  public int GetStoryFlag(string flagName)
  {
    if (storyFlags.ContainsKey(flagName))
      return storyFlags[flagName];
    // Returning -1 separates an unknown counter from a seeded one that is still 0.
    return -1;
  }

  public void SetMetaFlag(string flagName, bool boolValue)
  {
    metaFlags[flagName] = boolValue;
  }

  public bool GetMetaFlag(string flagName)
  {
    // A missing key reads as false.
    return metaFlags.ContainsKey(flagName) && metaFlags[flagName];
  }

  public void ClearMetaFlag(string flagName)
  {
    if (metaFlags.ContainsKey(flagName))
      metaFlags.Remove(flagName);
  }

  public void ClearAllMetaFlags()
  {
    metaFlags.Clear();
  }
}
