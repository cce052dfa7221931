/*
 * Keeps the contact number field to at most ten digits: every text change is matched against the
 * pattern, and text that fails is cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Text.RegularExpressions;

public class PhoneNumberValidation : MonoBehaviour
{
    public InputField ContactNumberInputField;

    private void Start()
    {
        // Add a listener for the Contact Number InputField
        ContactNumberInputField.onValueChanged.AddListener((value) => ValidateContactNumber());
    }

    private void ValidateContactNumber()
    {
        string contactNumberPattern = @"^\d{0,10}$";
        Regex contactNumberRegex = new Regex(contactNumberPattern);
        // '12345' passes, but '12a' or an eleventh digit fails and empties the whole field.
        // Clearing raises onValueChanged again, and the empty string matches \d{0,10}, so the loop
        // stops there.
        if (!contactNumberRegex.IsMatch(ContactNumberInputField.text))
        {
            ContactNumberInputField.text = "";
        }
    }
}
