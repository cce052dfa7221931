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
        int _temp = SceneNames.Count - 1;
        SceneNames.RemoveAt(_temp);
    }

    public void Load_Scene_Call()
    {
        StartCoroutine(Fading_Logic_LoadScene());
    }

    IEnumerator Fading_Logic_LoadScene()
    {
        CaldemexManager.instance?.Fading(true);
        yield return new WaitForSeconds(1);
        Load_Scene();
    }

    public void Load_Scene()
    {
        int _Temp = SceneNames.Count - 1;
        SceneManager.LoadSceneAsync("" + SceneNames[_Temp]);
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
        int _Temp = SceneNames.Count - 1;
        int _TempSecond = SceneNames.Count - 2;
        SceneNames.RemoveAt(_Temp);
        SceneManager.LoadSceneAsync("" + SceneNames[_TempSecond]);
    }
}
