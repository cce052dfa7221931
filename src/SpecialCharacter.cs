/*
 * Repeatedly checks whether the attached input field's text starts with an ASCII letter. In build
 * index 0 the result enables or disables the login client button. In other scenes it shows or
 * hides a name warning, which is hidden again whenever the field is empty. The content type is
 * Name while the field is empty and Standard once it has text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SpecialCharacter : MonoBehaviour
{

  
    InputField inputField;
    private string alphabet = "QWERTYUIOPASDFGHJKLZXCVBNMqwertyuiopasdfghjklzxcvbnm";

    [SerializeField]
    InfoPanel infoScript;

  
    private void OnEnable()
    {
        inputField = GetComponent<InputField>();
        
        // Starts after one second and then repeats every 0.01 seconds, so the check runs on a
        // timer rather than on each edit.
        InvokeRepeating("CheckLoginCharacters", 1, 0.01f);
    }

    private void CheckLoginCharacters()
    {
        if (inputField.text.Length == 0)
        {
            inputField.contentType = InputField.ContentType.Name;
        }
        else
        {
            inputField.contentType = InputField.ContentType.Standard;
        }

        if (inputField.text.Length > 0)
        {
            bool Is_First_Char_alpha = false;

            // Only the first character is compared against the 52 letters, so a leading digit,
            // space or accented letter fails.
            for (int i = 0; i < alphabet.Length; i++)
            {
                if (inputField.text[0] == alphabet[i])
                {
                    Is_First_Char_alpha = true;
                    break;
                }
                   
            }

            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                if (Is_First_Char_alpha)
                {
                    LoginMenuUI.instance.clientButton.interactable = true;
                }
                else
                {
                    LoginMenuUI.instance.clientButton.interactable = false;
                }
            }
            else
            {
                if (Is_First_Char_alpha)
                {
                    infoScript.nameValidatorToast.gameObject.SetActive(false);
                }
                else
                {
                    infoScript.nameValidatorToast.gameObject.SetActive(true);
                }
            }
        }

        if(SceneManager.GetActiveScene().buildIndex != 0)
        {
            if(inputField.text.Length == 0)
            {
                infoScript.nameValidatorToast.gameObject.SetActive(false);
            }
        }
       
    }

}
