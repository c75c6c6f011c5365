using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// A single coroutine steps through fixed phases. Each Type call consumes the dialogList entry at
/// dialogueIndex, so the order of the Type calls must match the order of the lists in the
/// constructor.
/// </summary>
public class EventFlow : MonoBehaviour
{
    //This script is the event flow, essentially the game manager that makes sure each part is in the correct spot.
    //This script works somewhat like a finite state machine, self-made per lab 9
    
    //For the text dialog part.
    public TextMeshProUGUI textDisplay;
    private int index;
    private float typingSpeed = 0.05f;
    private int dialogueIndex = 0;
    private int CheckForText;
    private int cRun;
    private List<List<string>> dialogList;
    public GameObject dialogueBox;
    public GameObject pointArrow;   //This is for the direction method in the game (So the player knows where to attack).
    public GameObject failStamp;    //Logic and text display of fails
    public GameObject playButton;
    public GameObject TerraHead;
    //Each warning audio file had to be different since each needs a start and stop
    public AudioSource firstWarning;
    public AudioSource secondWarning;
    public AudioSource thirdWarning;
    //The extra things to add to the scene between parts
    public GameObject box;
    public int gunRotateCheck = 0;
    public GameObject weapon;
    public GameObject gunChild;
    public int rotateCheck = 0;
    public Enemy enemyScript;       //For other calculations, the enemy script is how calculations are done.

    void Start()
    {
        StartCoroutine(fullFlow()); 
    }

    /// <summary>
    /// Intro Dialog Phase
    /// </summary>
    static List<string> introSentences
    {
        get;
        set;
    } = new List<string>
    {
        "Welcome, archer! The dragons have taken the sun.",
        "Click to go on once a line is written.",
    };
    
    /// <summary>
    /// Player shoots Phase (For the tutorial part).
    /// </summary>
    static List<string> gunPoint
    {
        get;
        set;
    } = new List<string>
    {
        "This creature holds your bow. Drag it with the mouse.",
        "The left and right arrow keys turn it.",
    };
    
    /// <summary>
    /// Player need to press the start button phase
    /// </summary>
    static List<string> playPoint
    {
        get;
        set;
    } = new List<string>
    {
        "Aim at the dragon, then press play to shoot.",
    };

    /// <summary>
    /// Explains what the power types are.
    /// </summary>
    static List<string> powerTypes
    {
        get;
        set;
    } = new List<string>
    {
        "A hit! Your arrows carry three powers.",
        "Solis is the sine, Luna the cosine and Terra the tangent.",
    };
    
    /// <summary>
    /// How to type them correctly.
    /// </summary>
    static List<string> powerTyping
    {
        get;
        set;
    } = new List<string>
    {
        "Type the power's name just as it is written: Solis, Luna or Terra.",
    };
    
    /// <summary>
    /// The height and length triangle explanation. Also tells not to cheat by changing angle after damage is calculated 
    /// (even though it wouldn't matter).
    /// </summary>
    static List<string> lengthHeight
    {
        get;
        set;
    } = new List<string>
    {
        "Type a triangle's length and height too: the power's ratio of them is the damage.",
        "Turning the bow after that won't change it. Now hurt the dragon!",
    };
    
    /// <summary>
    /// First real fight dialog.
    /// </summary>
    static List<string> angryEnemy
    {
        get;
        set;
    } = new List<string>
    {
        "You made it angry! It has 10 health now.",
    };
    
    /// <summary>
    /// Shows the damage by scroll dialog
    /// </summary>
    static List<string> scrollPoint
    {
        get;
        set;
    } = new List<string>
    {
        "The scroll shows how the powers work. Beat the dragon in one shot!",
    };
    
    /// <summary>
    /// More enemies phase
    /// </summary>
    static List<string> moreEnemies
    {
        get;
        set;
    } = new List<string>
    {
        "Well done! But more dragons are coming.",
    };
    
    /// <summary>
    /// Another enemy is about to come phase
    /// </summary>
    static List<string> newEnemy
    {
        get;
        set;
    } = new List<string>
    {
        "A new dragon on the left! Beat it within two shots.",
    };
    
    /// <summary>
    /// Explains gun can not be rotated by buttons, but instead with the creature itself, phase.
    /// </summary>
    static List<string> rotationP
    {
        get;
        set;
    } = new List<string>
    {
        "Stuck? Turn the creature with the arrow keys, or drag it, until the bow points at the dragon.",
    };
    
    /// <summary>
    /// Explains that angle still works when enemy is on the "opposite" side of the world (ie left instead of above
    /// for tangent aka negative x and positive y).
    /// </summary>
    static List<string> deadRotate
    {
        get;
        set;
    } = new List<string>
    {
        "The powers work on the left just as well: only the triangle's sides count.",
    };
    
    /// <summary>
    /// Reveal of the real boundaries phase.
    /// </summary>
    static List<string> smallSpace
    {
        get;
        set;
    } = new List<string>
    {
        "Now the real walls show: the space is small and the bow won't turn.",
        "Move the creature itself. Heights over 10 don't fit.",
    };
    
    /// <summary>
    /// Last Enemy dialoge phase.
    /// </summary>
    static List<string> lastEnemy
    {
        get;
        set;
    } = new List<string>
    {
        "The dragon boss is coming, with 2 health.",
    };
    
    /// <summary>
    /// Checking for the dragon boss phase
    /// </summary>
    static List<string> enemyComing
    {
        get;
        set;
    } = new List<string>
    {
        "Here it is! Only Solis can hurt it.",
    };
    
    /// <summary>
    /// Win message after defeating the dragons phase.
    /// </summary>
    static List<string> winMessage
    {
        get;
        set;
    } = new List<string>
    {
        "You won! The sun is free again.",
    };
    
    public EventFlow()
    {
        // Add new lists as more phases in game that have new words! Makes this a little cleaner.
        dialogList = new List<List<string>>();
        // The order here is the phase order in fullFlow. Inserting a list means adding a matching
        // Type call at the same point in fullFlow.
        dialogList.Add(introSentences);
        dialogList.Add(gunPoint);
        dialogList.Add(playPoint);
        dialogList.Add(powerTypes);
        dialogList.Add(powerTyping);
        dialogList.Add(lengthHeight);
        dialogList.Add(angryEnemy);
        dialogList.Add(scrollPoint);
        dialogList.Add(moreEnemies);
        dialogList.Add(newEnemy);
        dialogList.Add(rotationP);
        dialogList.Add(deadRotate);
        dialogList.Add(smallSpace);
        dialogList.Add(lastEnemy);
        dialogList.Add(enemyComing);
        dialogList.Add(winMessage);
    }

    void Update()
    {
        //The user can click to go to next sentence of the dialog (doesn't click next just goes to next 
        //sentence in the same phase).
        if (CheckForText == 1 && Input.GetMouseButtonUp(0))
        {
            // CheckForText is only 1 after typing ends, so clicking during typing is ignored.
            StartCoroutine(NextSentence());
        }
    }

    /// <summary>
    /// Responsible for typing effect and making sure not too fast. Disables the continue button so player can't continue before the
    /// text is done presenting itself.
    /// </summary>
    /// <param name="sentences"></param>
    /// <returns></returns>
    IEnumerator Type(List<string> sentences)
    {
        // cRun = 0 marks a phase as being in progress. fullFlow waits until NextSentence sets it
        // back to 1.
        cRun = 0;
        CheckForText = 0;
        dialogueBox.SetActive(true);
        textDisplay.text = "";
        foreach (char letter in sentences[index].ToCharArray())
        {
            textDisplay.text += letter;
            yield return new WaitForSeconds(typingSpeed);
        }
        // The very click that ends typing cannot advance the dialogue, because this flag is only
        // read on a later frame.
        CheckForText = 1;   //Checks so the user can click to next sentence.
    }
    
    /// <summary>
    /// Goes to next sentence as long as theres another sentence in the dialog list, if its not than it will
    /// turn off for now and allow user to progress in scene. Then, the index is reset and the next dialog
    /// list is traversed through by the dialogueIndex variable.
    /// </summary>
    /// <returns></returns>
    IEnumerator NextSentence()
    {
        cRun = 0;
        if (index < dialogList[dialogueIndex].Count - 1)
        {
            index++;
            textDisplay.text = "";
            StartCoroutine(Type(dialogList[dialogueIndex]));
        }
        else
        {
            CheckForText = 0;
            textDisplay.text = "";
            dialogueBox.SetActive(false);
            // Reaching the end of a phase resets index and moves dialogueIndex forward, so the
            // next Type call starts the next list at its first line.
            index = 0;
            dialogueIndex++;
            cRun = 1;   //Checks so the user can control the part they want to next.
        }
        yield return null;
    }
    
    /// <summary>
    /// This is the huge coroutine that is the whole mechanics and moving through the game. It is the same as a
    /// finite state machine (for my understanding and differentiation). 
    /// </summary>
    /// <returns></returns>
    IEnumerator fullFlow()
    {
        firstWarning.Play();

        //Dialog tutorial and flow.

        playButton.SetActive(false);
        pointArrow.SetActive(true);
        pointArrow.transform.position = new Vector3(-1.96f, 1.11f, 0);
        pointArrow.transform.rotation = Quaternion.Euler(0, 0, 44.784f);
        pointArrow.transform.localScale =  new Vector3(1.174255f, 1.174255f, 1.174255f);

        enemyScript.gameObject.transform.position = new Vector3(2.1f, 2.95f, 0);

        yield return StartCoroutine(Type(dialogList[dialogueIndex]));
        // Waiting on cRun keeps the flow here until the player has clicked through every line of
        // the phase.
        while (cRun == 0){
            yield return null;
        }


        pointArrow.transform.position = new Vector3(-3.05f, 1.82f, 0);
        pointArrow.transform.rotation = Quaternion.Euler(0, 0, -35.208f);
        yield return StartCoroutine(Type(dialogList[dialogueIndex]));
        while (cRun == 0){
            yield return null;
        }
        
        pointArrow.SetActive(false);

        yield return StartCoroutine(Type(dialogList[dialogueIndex]));
        while (cRun == 0){
            yield return null;
        }
        
        playButton.SetActive(true);

        //Player dialog and mechanics, including having to shoot the arrow first. Other places have similar patterns in mechanics,
        //they are likely to have to hit the enemy in a specific manner (guided tutorial to an extent).
        TerraHead.SetActive(false);
        // The first shot only has to hit. Its damage does not matter here.
        while (enemyScript.arrowHit == 0)
        {
            yield return null;
        }
        enemyScript.arrowHit = 0;

        playButton.SetActive(false);
        TerraHead.SetActive(true);
        yield return StartCoroutine(Type(dialogList[dialogueIndex]));
        while (cRun == 0){
            yield return null;
        }

        pointArrow.SetActive(true);
        pointArrow.transform.position = new Vector3(-3.98f, 0.35f, 0);
        pointArrow.transform.rotation = Quaternion.Euler(0, 0, 60.74f);
        pointArrow.transform.localScale =  new Vector3(-1.174255f, 1.174255f, 1.174255f);

        yield return StartCoroutine(Type(dialogList[dialogueIndex]));
        while (cRun == 0){
            yield return null;
        }
        pointArrow.SetActive(false);

        yield return StartCoroutine(Type(dialogList[dialogueIndex]));
        while (cRun == 0){
            yield return null;
        }
        playButton.SetActive(true);

        //Player userinput mechanics inside this TerraHead checkflag (in these cases might be a player trying more than once).
        TerraHead.SetActive(false);
        // This phase needs a hit that actually lowered health, because healthFlag is only set by
        // positive damage.
        while (enemyScript.arrowHit == 0 || enemyScript.healthFlag == 0)
        {
            yield return null;
        }
        enemyScript.health = 10;
        enemyScript.healthDisplay.text = (enemyScript.health.ToString());
        enemyScript.arrowHit = 0;
        enemyScript.healthFlag = 0;

        playButton.SetActive(false);
        TerraHead.SetActive(true);
        firstWarning.Pause();
        secondWarning.Play();
        yield return StartCoroutine(Type(dialogList[dialogueIndex]));
        while (cRun == 0){
            yield return null;
        }
        pointArrow.SetActive(true);
        pointArrow.transform.position = new Vector3(-4.58f, 1.88f, 0);
        pointArrow.transform.rotation = Quaternion.Euler(0, 0, 35.966f);
        yield return StartCoroutine(Type(dialogList[dialogueIndex]));
        while (cRun == 0){
            yield return null;
        }

        Debug.Log(enemyScript.arrowHit + "arrowhit");

        //Yet another game mechanic checking phase.
        float tempHealth = enemyScript.health;
        playButton.SetActive(true);
        TerraHead.SetActive(false);
        pointArrow.SetActive(false);
        while (enemyScript.health > 0)
        {
            // In this fight any hit that leaves health above 0 counts as a failure, so the enemy
            // has to be killed in one shot.
            if (enemyScript.arrowHit == 1 && enemyScript.health != 0)
            {
                playButton.SetActive(false);
                enemyScript.health = tempHealth;
                enemyScript.healthDisplay.text = (enemyScript.health.ToString());
                failStamp.SetActive(true);
                yield return new WaitForSeconds(2);
                playButton.SetActive(true);
                failStamp.SetActive(false);
                enemyScript.arrowHit = 0;
            }
            yield return null;
        }

        enemyScript.arrowHit = 0;
        enemyScript.healthFlag = 0;
        enemyScript.gameObject.SetActive(false);
        enemyScript.health = 10;
        playButton.SetActive(false);
        TerraHead.SetActive(true);
        yield return StartCoroutine(Type(dialogList[dialogueIndex]));
        while (cRun == 0){
            yield return null;
        }

        enemyScript.gameObject.transform.position = new Vector3(-6.47f, 0.73f, 0);
        enemyScript.healthDisplay.text = (enemyScript.health.ToString());
        enemyScript.gameObject.SetActive(true);

        yield return StartCoroutine(Type(dialogList[dialogueIndex]));
        while (cRun == 0){
            yield return null;
        }

        //More flow and game mechanic stuff.
        playButton.SetActive(true);
        TerraHead.SetActive(false);
        // The player gets 10 s to shoot before a hint phase is shown.
        yield return new WaitForSeconds(10);

        if (enemyScript.arrowHit == 0) 
        {
            //If the player hesitates too long without shooting, a hint is given.
            playButton.SetActive(false);
            TerraHead.SetActive(true);
            yield return StartCoroutine(Type(dialogList[dialogueIndex]));
            while (cRun == 0){
                yield return null;
            }
        }
        else
        {
                // If the player already shot, the hint phase is skipped by moving dialogueIndex
                // past its list, which keeps later phases in step.
                dialogueIndex++;
        }
        

        // hitCount is reset to 0 at the start of each two-shot fight and whenever it reaches 2.
        int hitCount = 0;
        tempHealth = enemyScript.health;
        playButton.SetActive(true);
        TerraHead.SetActive(false);
        while (enemyScript.health > 0)
        {
            if (enemyScript.arrowHit == 1 && enemyScript.health != 0)
            {
                hitCount++;
                enemyScript.arrowHit = 0;
            }
            // This fight allows two shots. A second hit that does not kill resets health to
            // tempHealth.
            if (hitCount >= 2)
            {
                playButton.SetActive(false);
                enemyScript.health = tempHealth;
                enemyScript.healthDisplay.text = (enemyScript.health.ToString());
                failStamp.SetActive(true);
                yield return new WaitForSeconds(2);
                playButton.SetActive(true);
                failStamp.SetActive(false);
                enemyScript.arrowHit = 0;
                hitCount = 0;
            }

            yield return null;
        }

        //More flow and game mechanic stuff.
        enemyScript.arrowHit = 0;
        enemyScript.healthFlag = 0;
        enemyScript.gameObject.SetActive(false);
        enemyScript.health = 10;
        enemyScript.healthDisplay.text = (enemyScript.health.ToString());
        playButton.SetActive(false);
        TerraHead.SetActive(true);
        yield return StartCoroutine(Type(dialogList[dialogueIndex]));
        while (cRun == 0){
            yield return null;
        }

        weapon.transform.position = new Vector3(0.603f, -2, 0);
        // Gun.CheckRotation reads rotateCheck on its next Update, turns the gun upright and clears
        // the flag.
        rotateCheck = 1;    //So the arrow rotates automatically (because the buttons for this were blocked off by the TerraHead)
        gunRotateCheck = 1; //So the user cant rotate the gun.
        // This pause gives the gun one or more frames to move and rotate before the enemy appears.
        yield return new WaitForSeconds(0.3f);  //Timing is for the gun to move and rotate.
        box.transform.localScale =  new Vector3(0.4f, 1, 1);    //Space Smaller
        enemyScript.gameObject.transform.position = new Vector3(-2.99f, -0.63f, 0);
        enemyScript.gameObject.SetActive(true);

        //Flow and game mechanics.
        playButton.SetActive(false);
        TerraHead.SetActive(true);
        yield return StartCoroutine(Type(dialogList[dialogueIndex]));
        while (cRun == 0){
            yield return null;
        }

        hitCount = 0;
        tempHealth = enemyScript.health;
        playButton.SetActive(true);
        TerraHead.SetActive(false);
        while (enemyScript.health > 0)
        {
            // Heights above 10 are cleared, which limits the triangle to the narrowed space.
            if (enemyScript.Height > 10)
            {
                enemyScript.heightDisplay.GetComponent<TMPro.TMP_InputField>().text = "";
            }
            if (enemyScript.arrowHit == 1 && enemyScript.health != 0)
            {
                hitCount++;
                enemyScript.arrowHit = 0;
            }
            if (hitCount >= 2)
            {
                playButton.SetActive(false);
                enemyScript.health = tempHealth;
                enemyScript.healthDisplay.text = (enemyScript.health.ToString());
                failStamp.SetActive(true);
                yield return new WaitForSeconds(2);
                playButton.SetActive(true);
                failStamp.SetActive(false);
                enemyScript.arrowHit = 0;
                hitCount = 0;
            }
            yield return null;
        }

        //Game mechanics and flow.
        enemyScript.arrowHit = 0;
        enemyScript.healthFlag = 0;
        enemyScript.gameObject.SetActive(false);
        // The last enemy has 2 health.
        enemyScript.health = 2;
        enemyScript.healthDisplay.text = (enemyScript.health.ToString());
        playButton.SetActive(false);
        TerraHead.SetActive(true);
        secondWarning.Pause();
        thirdWarning.Play();    //Last enemy so the audio is different.
        yield return StartCoroutine(Type(dialogList[dialogueIndex]));
        while (cRun == 0){
            yield return null;
        }
        enemyScript.gameObject.SetActive(true);
        yield return StartCoroutine(Type(dialogList[dialogueIndex]));
        while (cRun == 0){
            yield return null;
        }

        hitCount = 0;
        tempHealth = enemyScript.health;
        playButton.SetActive(true);
        TerraHead.SetActive(false);
        while (enemyScript.health > 0)
        {
            if (enemyScript.Height > 10)
            {
                enemyScript.heightDisplay.GetComponent<TMPro.TMP_InputField>().text = "";
            }
            // In the last fight only Solis is allowed. Any other power name is cleared and its
            // damage is set to zero.
            if (enemyScript.Damage == "Luna" || enemyScript.Damage == "Terra")
            {
                enemyScript.damageDisplay.GetComponent<TMPro.TMP_InputField>().text = "";
                enemyScript.damageDone = 0;
            }
            if (enemyScript.arrowHit == 1 && enemyScript.health != 0)
            {
                hitCount++;
                enemyScript.arrowHit = 0;
            }
            if (hitCount >= 2)
            {
                playButton.SetActive(false);
                enemyScript.health = tempHealth;
                enemyScript.healthDisplay.text = (enemyScript.health.ToString());
                failStamp.SetActive(true);
                yield return new WaitForSeconds(2);
                playButton.SetActive(true);
                failStamp.SetActive(false);
                enemyScript.arrowHit = 0;
                hitCount = 0;
            }
            yield return null;
        }
        enemyScript.arrowHit = 0;
        enemyScript.healthFlag = 0;
        enemyScript.gameObject.SetActive(false);
        playButton.SetActive(false);
        TerraHead.SetActive(true);
        yield return StartCoroutine(Type(dialogList[dialogueIndex]));
        while (cRun == 0){
            yield return null;
        }

        yield return new WaitForSeconds(1.0f);

        //Goes to next level, the ending art scene, then soft reset of dialog to reset and reset 
        //audio back to beginning.
        GlobalScript.globalVariables.startScene = 1;
        SceneManager.LoadScene(1);
    }
}
