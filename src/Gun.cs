using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles dragging the gun with the mouse, turning it, and shooting and resetting the arrow.
/// </summary>
public class Gun : MonoBehaviour
{
    //This is the script for mainly the gun-object (which is the creature aiming at dragons). This is also responsible
    //for the dragging of the gun that is a current mechanic. Also holds the button UI stuff. This script is self-thought,
    //spring imaginations. Also general mechanics done pre-midsemester (commit past to current).

    public GameObject selectedObject;   //The drag mechanic object
    private Quaternion targetRotation;
    public Camera camera;            //For the drag mechanic
    public float distanceFromCamera;    //For the drag mechanic
    public Rigidbody2D rigidBody;   
    public GameObject enemy;
    private Vector3 offset;     //For the drag mechanic
    private Vector3 targetPosition;
    public int shootFlag = 1;
    public float speed;
    public GameObject arrow;    //Arrow is the second child of gun game object (please see the real game object in the game scene screen/tab)
    public GameObject location;
    public Button playButton; //To be disabled when user is pushing
    public Vector3 originalPosition;
    private int dragReleased = 1;
    public GameObject boundary; //three walls right next to edges of the screen that will finish the shooting. Makes sure the arrow isn't acting funny or moving further off screen.
    public GameObject scroll;   //For the scroll mechanic and UI
    public EventFlow eventFlow;
    private Vector3 lastPos;
    private IEnumerator shooting;   //The running shot, so that its end can stop it

    void Start()
    {
        distanceFromCamera = Vector3.Distance(selectedObject.transform.position, camera.transform.position);       //Drag mechanic for the gun-object.
        targetRotation = gameObject.transform.rotation;
    }

    void Update()
    {
        //Dragging mechanic
        if (Input.GetMouseButton(0) && Physics2D.OverlapPoint(camera.ScreenToWorldPoint(Input.mousePosition)) == selectedObject.GetComponent<Collider2D>()){
            dragReleased = 0;
        }

        if (dragReleased == 0)
        {
            Vector3 newPosition = Input.mousePosition;
            newPosition.z = distanceFromCamera;
            newPosition = camera.ScreenToWorldPoint(newPosition);
            // Moving by velocity rather than by setting the position keeps physics collisions. The
            // factor of 10 closes the gap in about a tenth of a second.
            rigidBody.velocity = (newPosition - selectedObject.transform.position) * 10;
        }

        if (Input.GetMouseButtonUp(0))
        {
            dragReleased = 1;
            // Releasing the mouse ends the drag and stops the drift at once.
            rigidBody.velocity = Vector3.zero;
        }

        //Rotation timing is mostly paired with animations and other items.
        CheckRotation();
    }

    /// <summary>
    /// The click of the start button.
    /// </summary>
    public void playClick()
    {
        shootFlag = 1;
        // The gun is frozen while the arrow flies, so dragging cannot move it mid-shot.
        rigidBody.constraints = RigidbodyConstraints2D.FreezeAll;      //Freezes gun motion
        // The arrow's start position is saved so it can be returned there when the shot ends.
        originalPosition = arrow.transform.position;    
        playButton.gameObject.SetActive(false); //removes button from screen
        targetPosition = location.transform.position;   //targets the dragon to go to
        Debug.Log(targetPosition);
        shooting = shootArrow();
        StartCoroutine(shooting);   //Starts shooting the arrow
    }

    /// <summary>
    /// Releases the scroll dialog.
    /// </summary>
    public void scrollClick()
    {
        scroll.SetActive(true);
    }

    /// <summary>
    /// Closes scroll dialog.
    /// </summary>
    public void xClick()
    {
        scroll.SetActive(false);
    }

    /// <summary>
    /// Responsible for sending arrow to target enemy, with a pause/speed based on time.
    /// </summary>
    public IEnumerator shootArrow()
    {
        // On impact the shot is stopped and shootFlag set to 0, which also ends this loop.
        while (arrow.transform.position != targetPosition && shootFlag != 0)
        {
            arrow.transform.position = Vector3.MoveTowards(arrow.transform.position, targetPosition, speed * Time.deltaTime);
            yield return null;
        }

    }

    /// <summary>
    /// Does the rotation mechanic based on input from the user and the eventflow checks.
    /// </summary>
    private void CheckRotation()
    {
        //Can't rotate when arrows are supposed to be automatically rotated (or the user has yet to understand)
        if (eventFlow.gunRotateCheck != 1)
        {
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                // Holding the key turns the gun one degree per frame, so the turn speed depends on
                // frame rate.
                targetRotation = Quaternion.Euler(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y, gameObject.transform.eulerAngles.z + 1);
            }
            else if (Input.GetKey(KeyCode.RightArrow))
            {
                targetRotation = Quaternion.Euler(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y, gameObject.transform.eulerAngles.z - 1);
            }
        }
            
        //If arrow needs to be known on how to handle, abd needs an autorotation assist.
        if (eventFlow.rotateCheck == 1)
        {
            // This works out to z = 90, which turns the gun to point straight up.
            targetRotation = Quaternion.Euler(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y, gameObject.transform.eulerAngles.z + (90 - gameObject.transform.eulerAngles.z));
            eventFlow.rotateCheck = 0;
        }

        // The rotation is applied every frame. targetRotation starts as the gun's rotation at Start
        // until a key or the assist sets it.
        gameObject.transform.rotation = targetRotation;
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        //Ending of the shoot, triggered by enemy or the three boundaries on the sides of the game scene view.
        Debug.Log(collider.name);
        // A shot ends when the arrow touches an object named exactly "boundary" or the enemy's
        // collider.
        if (collider.name == "boundary" || collider ==  enemy.GetComponent<Collider2D>())
        {
            shootFlag = 0;
            StopCoroutine(shooting);
            arrow.transform.position = originalPosition;    //arrow moves back to origin point
            rigidBody.constraints = RigidbodyConstraints2D.None;    //releases constraints
            // Assigning the constraints replaces the earlier value, so the result is rotation
            // frozen and position free for dragging.
            rigidBody.constraints = RigidbodyConstraints2D.FreezeRotation;  //freeze constraints while animations are playing
            playButton.gameObject.SetActive(true);  //turn start button back on
        }
    }
}
