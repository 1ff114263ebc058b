/*
 * When used in range, loads the scene whose name is in LinkedRoom.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Door : Interactions
{
    [SerializeField] string LinkedRoom;
    public override void Interact()
    {
        SceneManager.LoadScene(LinkedRoom);
    }
}
