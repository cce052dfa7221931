/*
 * Moves the player to the office, mall or cinema through a timed sequence: a camera fade, a flight
 * inside a tunnel, then a teleport to the chosen building. INIT must run first to cache the
 * character controller, its Animator and the fade camera, and to clear the shared flags in
 * shortPathRefernce. A StartCutScene method marks the destination and starts waitforAnimtime,
 * which alternates with waitforsomeseconds. After 1.3 s the player is parented into the tunnel and
 * flies; 5 s later the screen fades again; another 1.3 s later the player is released at the
 * destination, about 7.6 s in all.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class ShortestPathManager : MonoBehaviour
{

    public ShortPathRefernce shortPathRefernce;

    CustomCharacterController characterController;

    public void INIT()
    {
        characterController = CaldemexManager.instance?.characterController;

        shortPathRefernce.Anim = shortPathRefernce.ScrollviewAnim?.GetComponent<Animator>();
        shortPathRefernce.AnimPlayer = characterController?.GetComponent<Animator>();
        shortPathRefernce.ScrollViewOpnen = false;
        shortPathRefernce.locationchangemall = false;
        shortPathRefernce.locationchangeoffice = false;
        shortPathRefernce.locationchangeCinema = false;
        shortPathRefernce.CenteredVector3 = new Vector3(0f, 0f, 0f);
        shortPathRefernce.CutSceneSettingsbool = false;
        shortPathRefernce.fade = false;
        shortPathRefernce.NestedCoroutine = false;
        shortPathRefernce.CameraforFade = CaldemexManager.instance?.freeLookCameraObj.transform.GetChild(0).transform.GetChild(0).gameObject;
    }

    public void ShortestpathInit()
    {
        if (!characterController) return;
        // A destination button is usable only when the player is more than 100 units from that
        // building; nearer ones are greyed to 40% alpha and disabled.
        if (Vector3.Distance(characterController.transform.position, shortPathRefernce.OfficeBuilding.transform.position) > 100)
        {
            shortPathRefernce.OfficeBtn.transform.parent.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            shortPathRefernce.OfficeBtn.interactable = true;
        }
        else
        {
            shortPathRefernce.OfficeBtn.transform.parent.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.4f);
            shortPathRefernce.OfficeBtn.interactable = false;
        }
        if (Vector3.Distance(characterController.transform.position, shortPathRefernce.ShoppingMallBuilding.transform.position) > 100)
        {
            shortPathRefernce.ShoppingMallBtn.transform.parent.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            shortPathRefernce.ShoppingMallBtn.interactable = true;
        }
        else
        {
            shortPathRefernce.ShoppingMallBtn.transform.parent.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.4f);
            shortPathRefernce.ShoppingMallBtn.interactable = false;
        }

        if (Vector3.Distance(characterController.transform.position, shortPathRefernce.CinemaBuilding.transform.position) > 100)
        {
            shortPathRefernce.CinemaBtn.transform.parent.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            shortPathRefernce.CinemaBtn.interactable = true;
        }
        else
        {
            shortPathRefernce.CinemaBtn.transform.parent.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.4f);
            shortPathRefernce.CinemaBtn.interactable = false;
        }
    }

    public void ShortestPathViewOpen()
    {
        // Flips the open flag, so when a StartCutScene method runs with the list open, this plays
        // the closing animation.
        shortPathRefernce.ScrollViewOpnen = !shortPathRefernce.ScrollViewOpnen;
        if (shortPathRefernce.ScrollViewOpnen)
        {
            shortPathRefernce.Anim.Play("ScrollViewAnim");
        }
        else
        {
            shortPathRefernce.Anim.Play("ScrollViewAnim2");
        }

    }

    public void LocationChange()
    {
        if (!characterController) return;
        // Each set flag teleports the player to its marker and is then cleared; if several flags
        // are set, they apply in order and the cinema marker wins.
        if (shortPathRefernce.locationchangemall)
        {
            characterController.transform.position = shortPathRefernce.ShoppingMallBuildingLocation.transform.position;
            characterController.transform.rotation = shortPathRefernce.ShoppingMallBuildingLocation.transform.rotation;
            shortPathRefernce.locationchangemall = false;
        }
        if (shortPathRefernce.locationchangeoffice)
        {
            characterController.transform.position = shortPathRefernce.OfficeBuildingLocation.transform.position;
            characterController.transform.rotation = shortPathRefernce.OfficeBuildingLocation.transform.rotation;
            shortPathRefernce.locationchangeoffice = false;
        }
        if (shortPathRefernce.locationchangeCinema)
        {
            characterController.transform.position = shortPathRefernce.CinemaBuildingLocation.transform.position;
            characterController.transform.rotation = shortPathRefernce.CinemaBuildingLocation.transform.rotation;
            shortPathRefernce.locationchangeCinema = false;
        }
    }


    public void Fading(bool boolforfading)
    {
        if (boolforfading)
        {
            shortPathRefernce.CameraforFade.GetComponent<Animator>().Play("CameraFade");
        }
        else
        {
            shortPathRefernce.CameraforFade.GetComponent<Animator>().Play("CameraFadeoff");
        }
    }


    public void ItemDisable(bool btnbool)
    {
        // The argument is inverted: true disables the shortcut button, the off-screen indicator
        // and the chat button, and the chat is closed in either case.
        btnbool = !btnbool;
        shortPathRefernce.shortestpathbtn.interactable = btnbool;
        shortPathRefernce.Offscreenindicator.SetActive(btnbool);
        ChatMenuUI.instance.chatBtnObj.GetComponent<Button>().interactable = btnbool;
        ChatMenuUI.instance.OpenChat(false);
    }

    public void StartCutSceneShoppingMall()
    {
        shortPathRefernce.locationchangemall = true;
        // With fade left false, this plays CameraFade; waitforAnimtime later calls Fading(fade) to
        // play CameraFadeoff.
        Fading(!shortPathRefernce.fade);
        // Tells waitforAnimtime to hand over to waitforsomeseconds instead of ending the trip.
        shortPathRefernce.NestedCoroutine = true;
        ItemDisable(true);
        ShortestPathViewOpen();
        StartCoroutine(waitforAnimtime());
    }

    public void StartCutSceneoffice()
    {
        shortPathRefernce.locationchangeoffice = true;
        Fading(!shortPathRefernce.fade);
        shortPathRefernce.NestedCoroutine = true;
        ItemDisable(true);
        ShortestPathViewOpen();
        StartCoroutine(waitforAnimtime());
    }

    public void StartCutSceneCinema()
    {
        shortPathRefernce.locationchangeCinema = true;
        Fading(!shortPathRefernce.fade);
        shortPathRefernce.NestedCoroutine = true;
        ItemDisable(true);
        ShortestPathViewOpen();
        StartCoroutine(waitforAnimtime());
    }

    public void CutSceneSettings(bool isArrival)
    {
        GameplayUIManager.instance?.minimapController?.SetActive(isArrival);
        EnableDisableScripts(isArrival);
        // false is the flight phase, where the player goes under ChildofTunnel and is centred at
        // its local origin; true is the arrival, where the player is unparented and teleported.
        if (!isArrival)
        {
            ChangeparentofPlayer(shortPathRefernce.ChildofTunnel);
            Positionandrotation(shortPathRefernce.CenteredVector3, Quaternion.identity);
        }
        else
        {
            ChangeparentofPlayer(null);
            LocationChange();
        }
        Debug.Log("Sssss" + shortPathRefernce.Tunnel);
        Debug.Log("Sssss" + isArrival);
        shortPathRefernce.Tunnel.SetActive(!isArrival);
        AnimationFly(!isArrival);
    }

    public void EnableDisableScripts(bool enable)
    {
        // The back button is toggled before the null check, so it changes even when there is no
        // character.
        shortPathRefernce.backBtn.SetActive(enable);

        if (!characterController) return;
        characterController.GetComponent<ThirdPersonCharacter>().enabled = enable;
        characterController.GetComponent<ThirdPersonUserControl>().enabled = enable;
        GameplayUIManager.instance?.minimapController?.SetActive(enable);
        // Physics is off while the tunnel carries the player and back on once control returns.
        characterController.GetComponent<Rigidbody>().isKinematic = !enable;
    }
    public void ChangeparentofPlayer(GameObject Parent)
    {
        if (Parent != null)
        {
            characterController.transform.SetParent(Parent.transform);
        }
        else
        {
            // DetachChildren makes the player a root object again, which DontDestroyOnLoad
            // requires.
            Parent = shortPathRefernce.ChildofTunnel;
            Parent.gameObject.transform.DetachChildren();
            DontDestroyOnLoad(characterController);
        }
    }
    public void Positionandrotation(Vector3 Pos, Quaternion QuanRotate)
    {
        if (!characterController) return;
        // Local values, so the position is relative to the tunnel parent set just before.
        characterController.transform.localPosition = Pos;
        characterController.transform.localRotation = QuanRotate;
    }

    public void AnimationFly(bool animbool)
    {
        shortPathRefernce.AnimPlayer.SetBool("Fly", animbool);
    }

    IEnumerator waitforAnimtime()
    {

        yield return new WaitForSeconds(1.3f);
        // CutSceneSettingsbool is false on the first pass (enter the tunnel) and true on the
        // second (arrive), as set by waitforsomeseconds.
        CutSceneSettings((shortPathRefernce.CutSceneSettingsbool));
        Fading(shortPathRefernce.fade);
        shortPathRefernce.fade = false;
        // On the first pass NestedCoroutine is true, so this waits on waitforsomeseconds, which
        // runs a second pass; on that pass the flag is false, and CutSceneSettingsbool is reset
        // for the next trip.
        if (shortPathRefernce.NestedCoroutine)
        {
            yield return StartCoroutine(waitforsomeseconds());
        }
        else
        {
            shortPathRefernce.CutSceneSettingsbool = false;
        }
        // Runs at the end of both passes, so the controls return once the player has arrived.
        ItemDisable(false);
    }

    IEnumerator waitforsomeseconds()
    {
        yield return new WaitForSeconds(5f);
        Fading(!shortPathRefernce.fade);
        shortPathRefernce.CutSceneSettingsbool = true;
        shortPathRefernce.fade = false;
        shortPathRefernce.NestedCoroutine = false;
        yield return StartCoroutine(waitforAnimtime());
    }
}
