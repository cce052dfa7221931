/*
 * Keeps a list of scene names used as a stack: loading goes to the last entry, and going back
 * drops it and loads the one before. Every switch first plays CaldemexManager's fade and waits one
 * second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLogic : MonoBehaviour
{
    public static SceneLogic instance;

    public List<string> SceneNames;
    void Start()
    {
        print("Starting Scene => " + SceneManager.GetActiveScene().name);
        if (instance == null)
        {
            // The first instance persists across scene loads; later copies do not replace it.
            instance = this;
            DontDestroyOnLoad(this);
        }
    }

    public void Save_Scene_Name_ToStack(string SceneName)
    {
        SceneNames.Add(SceneName);
    }

    public void Remove_Scene_Name_FromStack()
    {
        int lastIndex = SceneNames.Count - 1;
        SceneNames.RemoveAt(lastIndex);
    }

    public void Load_Scene_Call()
    {
        StartCoroutine(Fading_Logic_LoadScene());
    }

    IEnumerator Fading_Logic_LoadScene()
    {
        CaldemexManager.instance?.Fading(true);
        // Leaves one second for the fade animation before loading.
        yield return new WaitForSeconds(1);
        Load_Scene();
    }

    public void Load_Scene()
    {
        int lastIndex = SceneNames.Count - 1;
        SceneManager.LoadSceneAsync("" + SceneNames[lastIndex]);
    }

    public void UnLoad_Scene_Call()
    {
        StartCoroutine(Fading_Logic_UnloadScene());
    }

    IEnumerator Fading_Logic_UnloadScene()
    {
        CaldemexManager.instance?.Fading(true);
        yield return new WaitForSeconds(1);
        if (SceneManager.GetActiveScene().name == "Environment")
        {
            // In Environment, a triggered location point sends the player to the last checkpoint
            // instead of leaving the scene, and the stack stays unchanged.
            if (LocationPointManager.instance.GetLocationTriggered()) {
                CaldemexManager.instance?.CheckForLastCheckPoint();
            }
            else {
                UnloadScene();
            }
        }
        else
        {
            UnloadScene();
        }
    }

    public void UnloadScene()
    {
        // Needs at least two entries. Example: [A, Environment, Shop 3] removes "Shop 3" and loads
        // Environment, which is now the last entry.
        int lastIndex = SceneNames.Count - 1;
        int previousIndex = SceneNames.Count - 2;
        SceneNames.RemoveAt(lastIndex);
        SceneManager.LoadSceneAsync("" + SceneNames[previousIndex]);
    }
}
