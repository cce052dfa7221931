/*
 * Sets the field's caret to a fixed index at start and then every two seconds; does nothing while
 * no field is assigned.
 */
using UnityEngine.UI;
using UnityEngine;

public class CaretPosition : MonoBehaviour
{
    public InputField inputfield;
    public int caretposition;
   
    private void Start()
    {
        SetCaret();
        InvokeRepeating("SetCaret", 2f, 2f);
    }

    // This Function Is To SetCaret
    public void SetCaret()
    {
        if (inputfield != null)
        {
            Debug.Log("Working");
            inputfield.caretPosition = caretposition;
        }
    }
}
