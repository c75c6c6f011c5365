using UnityEngine;
using TMPro;

/// <summary>
/// Reads the three input fields every frame, works out the damage and hypotenuse, and applies the
/// damage when the arrow collider enters.
/// </summary>
public class Enemy : MonoBehaviour
{
    //This is the script for all the things the enemy will be doing and displaying. This includes health and user input and
    //the calculations.
    
    public Collider2D arrow;
    public float health = 5;
    private float temp;
    public int healthFlag = 0;
    public TextMeshProUGUI healthDisplay;
    public GameObject lengthDisplay;
    public GameObject heightDisplay;
    public TextMeshProUGUI hypDisplay;
    public GameObject damageDisplay;
    public TextMeshProUGUI damageNumDisplay;

    public int arrowHit = 0;     
    public string Damage;    //gets the user input for which power to use
    public float damageDone;   //calculates what the damage should be and will display that
    public float Length;   //gets the user input for length
    public float Height;   //gets the user input for height

    private float Hypotenuse;   //calculated hypotenuse
    private float angle;        //calculates the angle based off of tangent
    private string templen;
    private string temphei;
    
    void Update()
    {
        //T he calculations and turning on some of the text displays for the user to see and change.
        templen = lengthDisplay.GetComponent<TMP_InputField>().text;
        temphei = heightDisplay.GetComponent<TMP_InputField>().text;
        Damage = damageDisplay.GetComponent<TMP_InputField>().text;

        // If parsing fails, the value becomes 0, and that routes into the zero-damage branch
        // below.
        float.TryParse(templen, out Length);
        float.TryParse(temphei, out Height);

        // Atan keeps the angle within (-90°, 90°). For example, length 3 and height 4 give about
        // 53.13°, so Solis gives 0.8, Luna 0.6 and Terra 1.33.
        angle = Mathf.Atan(Height / Length);

        // A zero on either side forces zero damage. A power name that does not match keeps the
        // previous damageDone.
        if (Length != 0 && Height != 0)
        {
            if (Damage == "Solis")
            {
                // Rounding to two decimals here is what the player sees and what gets subtracted
                // from health.
                damageDone = Mathf.Round(Mathf.Sin(angle) * 100f) * 0.01f;
            }
            else if (Damage == "Luna")
            {
                damageDone = Mathf.Round(Mathf.Cos(angle) * 100f) * 0.01f;
            }
            else if (Damage == "Terra")
            {
                damageDone = Mathf.Round(Mathf.Tan(angle) * 100f) * 0.01f;
            }
        }
        else
        {
            damageDone = 0;
        }

        // The hypotenuse is rounded to one decimal, so 3 and 4 give 5, and 1 and 1 give 1.4.
        Hypotenuse = Mathf.Round(Mathf.Sqrt((Length * Length) + (Height * Height)) * 10) * 0.1f;
        hypDisplay.text = (Hypotenuse.ToString());
        damageNumDisplay.text = (damageDone.ToString());
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        //The calculations for the how the damage is taken. So subtracting the damage and check flags and actualizing 
        Debug.Log(angle * (180/Mathf.PI));
        if (other == arrow)
        {
            temp = health - damageDone;
            arrowHit = 1;
            // Health and the flag only change when damage is positive. A zero or negative hit
            // still sets arrowHit.
            if (temp < health)
            {
                healthFlag = 1;
                health = temp;
            }
            // Health is floored at 0, so EventFlow's health > 0 loops can end.
            if (health < 0)
            {
                health = 0;
            }
            healthDisplay.text = health.ToString();

        }
    }
}
