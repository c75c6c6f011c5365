using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays one dialogue part chosen by GlobalScript.globalVariables.startScene: part 0 is the intro
/// and part 1 is the ending.
/// </summary>
public class Dialog : MonoBehaviour
{
    // This script is for dialog for the beginning and ending scenes. Script is heavily based off of Brackeys Dialog tutorial.
    // This method works for many lines of dialog, change the dialog list to add more things to the lists.
    // https://www.youtube.com/watch?v=_nRzoTzeyxU

    public TextMeshProUGUI textDisplay;
    public TextMeshProUGUI nameDisplay;
    private int index;
    public float typingSpeed;
    public SpriteRenderer terraSprite;
    public SpriteRenderer dragonSprite;
    public SpriteRenderer bigTerraSad;
    public SpriteRenderer bigTerraHappy;
    public SpriteRenderer sunOrb;
    public Button continueButton;
    public GameObject continueB;
    public GameObject dialogueTotal;
    private int dialogueIndex;

    /// <summary>
    /// Each line is a two-element list where [0] is the text and [1] is the speaker name. Type
    /// reads both, so a shorter entry throws.
    /// </summary>
    private List<List<List<string>>> dialogList;    // List for all the dialog in the game, each part has a list and so do the lines in each part.

    static List<List<string>> introSentences
    {
        get;
        set;
    } = new List<List<string>>
    {
        new List<string> { "The sun is fading, and our land grows colder every day.", "Terra" },
        new List<string> { "The sun orb is mine now. Come and take it, if you dare.", "Dragon" },
        new List<string> { "My bow shoots with three powers: Solis, Luna and Terra.", "Terra" },
        new List<string> { "Triangles will not save you, little one!", "Dragon" },
    };

    static List<List<string>> endSentences
    {
        get;
        set;
    } = new List<List<string>>
    {
        new List<string> { "No... beaten by a triangle...", "Dragon" },
        new List<string> { "The sun orb is free. Shine on our land again!", "Terra" },
        new List<string> { "Then take it back, archer. You have earned it.", "Dragon" },
    };

    private int tempOrb;


    public Dialog()
    {
        // The part index is read once, at construction, so startScene must already be set for the
        // scene being loaded.
        dialogueIndex = GlobalScript.globalVariables.startScene;

        // Add more lists here when adding more parts!
        dialogList = new List<List<List<string>>>();
        // The order of the parts must match startScene values: index 0 is the intro and index 1 is
        // the ending.
        dialogList.Add(introSentences);
        dialogList.Add(endSentences);
    }

    void Start()
    {
        // Start music
        if(GlobalScript.globalVariables.startScene == 0)
        {
            GlobalScript.globalVariables.startMusic.Play();
        }
        else if(GlobalScript.globalVariables.startScene == 1)
        {
            GlobalScript.globalVariables.endMusic.Play();
        }
        // dialogueIndex must stay within dialogList, so startScene can only be 0 or 1 here.
        StartCoroutine(Type(dialogList[dialogueIndex]));
    }

    void Update()
    {
        //The orb is scaling bigger until it is big enough
        if (tempOrb == 1)
        {
            // This grows by a fixed 0.03 per frame, not per second, so the final orb size depends
            // on frame rate. Over 3 s at 60 fps it gains about 5.4.
            sunOrb.transform.localScale += new Vector3(0.03f, 0.03f, 0.03f);
        }
    }

    /// <summary>
    /// Responsible for typing effect and making sure not too fast. Disables the continue button so player can't continue before the
    /// text is done presenting itself. Continue button will allow for NextSentence()
    /// </summary>
    /// <param name="sentences"></param>
    /// <returns></returns>
    IEnumerator Type(List<List<string>> sentences)
    {
        // Hiding and disabling continue until typing ends stops NextSentence from starting a
        // second Type coroutine over this one.
        continueButton.interactable = false;
        continueB.SetActive(false);
        // The speaker name is shown before any text is typed, so the tint below already matches
        // the speaker while typing.
        nameDisplay.text = sentences[index][1];

        // Only "Terra" and "Dragon" change the tint. Any other speaker leaves both sprites as they
        // were for the previous line.
        if (sentences[index][1] == "Terra")
        {
            terraSprite.color = new Color(1f, 1f, 1f, 1f);
            // The speaker who is not talking is dimmed to a grey of about 32% brightness, with
            // full alpha.
            dragonSprite.color = new Color(0.32156864f, 0.32156864f, 0.31764707f, 1f);
        }
        else if (sentences[index][1] == "Dragon")
        {
            dragonSprite.color = new Color(1f, 1f, 1f, 1f);
            terraSprite.color = new Color(0.32156864f, 0.32156864f, 0.31764707f, 1f);
        }
        textDisplay.text = "";
        foreach (char letter in sentences[index][0].ToCharArray())
        {
            textDisplay.text += letter;
            // The total typing time is the character count times typingSpeed. For example, 40
            // characters at 0.05 take 2 s.
            yield return new WaitForSeconds(typingSpeed);
        }       
        continueButton.interactable = true;
        continueB.SetActive(true);
    }

    /// <summary>
    /// This is where the continue button leads to, aka func goes to next sentence if there is one in the list. If not, and it is the end of the 
    /// part, then it goes to the next part which is either the game or the ending scene (if GlobalScript is identifying the sceneIndex as 0).
    /// </summary>
    public void  NextSentence()
    {
        // index is never reset, because each Dialog instance plays only one part.
        if (index < dialogList[dialogueIndex].Count - 1)
        {
            index++;
            textDisplay.text = "";
            StartCoroutine(Type(dialogList[dialogueIndex]));
        }
        else
        {
            textDisplay.text = "";
            if(GlobalScript.globalVariables.startScene == 0)
            {
                GlobalScript.globalVariables.startMusic.Pause();
                // Build index 2 is the game scene that EventFlow drives.
                SceneManager.LoadScene(2);
            }
            else if(GlobalScript.globalVariables.startScene == 1)
            {
                dialogueTotal.SetActive(false);
                terraSprite.gameObject.SetActive(false);
                dragonSprite.gameObject.SetActive(false);
                continueB.SetActive(false);
                // The end sequence runs after every dialogue element has been hidden, so only the
                // sad Terra and the orb stay on screen.
                StartCoroutine(theEnd());
            }
            
        }
    }

    /// <summary>
    /// This is the ending dialog scene to show the game effects and background, characters, and audio.
    /// </summary>
    /// <returns></returns>
    IEnumerator theEnd()
    {
        bigTerraSad.gameObject.SetActive(true);
        sunOrb.gameObject.SetActive(true);
        // tempOrb = 1 drives the orb growth in Update for the 3 seconds that follow.
        tempOrb = 1;
        yield return new WaitForSeconds(3f);
        tempOrb = 0;
        bigTerraSad.gameObject.SetActive(false);
        sunOrb.gameObject.SetActive(false);
        bigTerraHappy.gameObject.SetActive(true);
    }

}
