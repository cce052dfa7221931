/*
 * Loads the main menu as soon as this object starts. Also holds a form-upload routine and a
 * routine that links property data to decor data by index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using System.Text;

public class Test : MonoBehaviour
{
    public PropertyDataClass[] propertyDataClasses;
    public DecorData[] decorDatas;
    void Start()
    {
        SceneManager.LoadScene("MainMenu");
    }
    /// <summary>
    /// Posts four form fields with bearer and auth-token headers, then logs either the request
    /// error or, on success, the response body.
    /// </summary>
    IEnumerator Upload()
    {
        WWWForm form = new WWWForm();
        form.AddField("address", "0x1111111111111111111111111111111111111111");
        form.AddField("type", "1");
        form.AddField("chain", "5");
        form.AddField("onlyListed", "true");


        byte[] bytes = Encoding.UTF8.GetBytes("{\"Authorization\":\"Bearer <BEARER_TOKEN>\",\"x-auth-token\":{\"<AUTH_TOKEN>\", \"address\":{\"0x1111111111111111111111111111111111111111\" , \"type\":{\"1\"}}");
        using (UnityWebRequest www = UnityWebRequest.Post("https://api.example/v1/mm2/avatar/dummy", form))
        {
            www.SetRequestHeader("Authorization", "Bearer <BEARER_TOKEN>");
            www.SetRequestHeader("x-auth-token", "<AUTH_TOKEN>");
            yield return www.SendWebRequest();

            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.Log(www.error);
            }
            else
            {
                Debug.Log("Form upload complete!");
                Debug.Log("Shops Data received from API : " + www.downloadHandler.text);
            }
        }
    }
    void OldStart()
    {
        // Pairs entries by position; decorDatas must be at least as long as propertyDataClasses,
        // or the indexing throws.
        for (int i = 0; i < propertyDataClasses.Length; i++)
        {
            propertyDataClasses[i].decorDataObject = decorDatas[i];
        }
    }
}
