/*
 * Plays a timed intro cutscene with the player character, then hands control back. Start hides the
 * cutscene and back trigger and shows the fader. INIT runs 0.25 seconds later; it fetches the
 * player and camera from CaldemexManager, moves the player to the spawn point and starts the
 * CutScene coroutine. The coroutine walks the player automatically under the cutscene camera and
 * waits cutSceneDuration plus one second for the fade-out. It then restores controls, cameras and
 * the crosshair and turns this object off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Utility;

public class CinemaCutsceneController : MonoBehaviour
{
    [SerializeField] private GameObject cutsceneObj;
    [SerializeField] private GameObject mainPlayerObj;
    [SerializeField] private GameObject playerCameraObj;
    [SerializeField] private Fader cutsceneFader;
    [SerializeField] private GameObject cutscenePlayerObj;
    [SerializeField] private float cutSceneDuration;
    public GameObject crossHair;
    public GameObject backTriggerObj;
    public GameObject faderObj;

    public Transform cutsceneSpawnPos;
    // Start is called before the first frame update
    void Start()
    {

        backTriggerObj.SetActive(false);
        faderObj.SetActive(true);
        cutsceneObj.SetActive(false);
        Invoke(nameof(INIT), 0.25f);

    }

    public void INIT()
    {
        // These lookups replace any player or camera set in the inspector.
        mainPlayerObj = CaldemexManager.instance.characterController.gameObject;
        playerCameraObj = CaldemexManager.instance.freeLookCameraObj;

        // The player is hidden while it is placed at the spawn point, and stays hidden until the
        // coroutine shows it.
        mainPlayerObj.SetActive(false);
        mainPlayerObj.transform.position = cutsceneSpawnPos.position;
        mainPlayerObj.transform.rotation = cutsceneSpawnPos.rotation;
        mainPlayerObj.GetComponent<CustomCharacterController>().DisableControls();
        StartCoroutine(CutScene());

    }


    IEnumerator CutScene()
    {
        cutsceneObj.SetActive(true);
        crossHair.SetActive(false);

        mainPlayerObj.SetActive(true);
        mainPlayerObj.GetComponent<AutoMoveAndRotate>().enabled = true;
        mainPlayerObj.GetComponent<CustomCharacterController>().ForceWalkAnim(true);
        mainPlayerObj.GetComponent<CustomCharacterController>().cutsceneCamera.SetActive(true);
        playerCameraObj.SetActive(false);

        cutsceneFader.FadeIn(1f);
        backTriggerObj.SetActive(false);
        faderObj.SetActive(false);

        // With cutSceneDuration 10, the fade-out starts 10 s after INIT and control returns at
        // about 11 s.
        yield return new WaitForSeconds(cutSceneDuration);

        cutsceneFader.FadeOut(1f);
        yield return new WaitForSeconds(1);

        mainPlayerObj.SetActive(false);
        mainPlayerObj.GetComponent<AutoMoveAndRotate>().enabled = false;
        mainPlayerObj.GetComponent<CustomCharacterController>().ForceWalkAnim(false);
        mainPlayerObj.GetComponent<CustomCharacterController>().EnableControls();
        mainPlayerObj.SetActive(true);
        playerCameraObj.SetActive(true);
        mainPlayerObj.GetComponent<CustomCharacterController>().cutsceneCamera.SetActive(false);

        crossHair.SetActive(true);
        backTriggerObj.SetActive(true);
        gameObject.SetActive(false);

    }

}

/// <summary>
/// Groups a body object with its Avatar and its animator controller.
/// </summary>
[System.Serializable]
public class Body
{
    public GameObject body;
    public Avatar avatar;
    public RuntimeAnimatorController AnimController;
}
