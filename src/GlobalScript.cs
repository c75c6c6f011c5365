using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// This object persists across scenes and exposes itself through the static globalVariables.
/// </summary>
public class GlobalScript : MonoBehaviour
{
    //This script is for keeping track of game data in between scenes (since GlobalScript is a permenant object)
    public static GlobalScript globalVariables;
    public AudioSource startMusic;  //Start music plays and stops dependent on when the next scene opens
    public AudioSource endMusic;    //End music only is played at end
    public int startScene;          //Data on which scene to start on (based on index)

    void Awake()
    {
        // The last GlobalScript to wake becomes globalVariables, so its fields are what every
        // scene reads from then on.
        globalVariables = this;
        DontDestroyOnLoad(this.gameObject);
    }

    //A mouse click on the title scene will start the game and go to the corresponding scene index
    void Update()
    {
        // Only the title scene (build index 0) reacts to a click here. It loads the dialogue
        // scene, build index 1.
        if (SceneManager.GetActiveScene().buildIndex == 0 && Input.GetMouseButtonUp(0))
        {
            SceneManager.LoadScene(1);
        }
    }
}
