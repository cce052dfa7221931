/*
 * Holds an inspector-set event tag and an optional scene to load, exposed read-only through
 * getters.
 */
using UnityEngine;

public class EventTrigger : MonoBehaviour
{
    [SerializeField] private string eventTag;
    [SerializeField] private string SceneToLoad;
    [SerializeField] private bool canLoadScene;

    public string GetTag()
    {
        return eventTag;
    }

    public bool CanLoadScene()
    {
        return canLoadScene;
    }

    public string GetSceneToLoad()
    {
        return SceneToLoad;
    }
}
