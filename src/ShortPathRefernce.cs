/*
 * Gathers animators, building transforms and objects, UI buttons, a fade camera and an indicator
 * into one serializable struct, together with several flags and a vector. Fields marked
 * HideInInspector stay public and serialized but are not shown for editing in the Unity Inspector.
 */
using UnityEngine;

[System.Serializable]
public struct ShortPathRefernce 
{
    public GameObject ScrollviewAnim;    
    public Animator Anim;
    public Animator AnimPlayer;
    /// <summary>
    /// Because this is a struct, copying it copies every flag, so a change made on a copy does not
    /// reach the stored original.
    /// </summary>
    [HideInInspector]
    public bool ScrollViewOpnen;
    public Transform OfficeBuildingLocation;
    public Transform ShoppingMallBuildingLocation;
    public Transform CinemaBuildingLocation;
    public GameObject ChildofTunnel;
    public GameObject Tunnel;
    [HideInInspector]
    public Vector3 CenteredVector3;
    [HideInInspector]
    public bool locationchangemall;
    [HideInInspector]
    public bool locationchangeoffice;
    [HideInInspector]
    public bool locationchangeCinema;
    [HideInInspector]
    public bool fade;
    [HideInInspector]
    public bool CutSceneSettingsbool;
    [HideInInspector]
    public bool NestedCoroutine;
    public GameObject CameraforFade;
    public UnityEngine.UI.Button ShoppingMallBtn;
    public UnityEngine.UI.Button OfficeBtn;
    public UnityEngine.UI.Button CinemaBtn;
    public UnityEngine.UI.Button shortestpathbtn;
    public GameObject OfficeBuilding;
    public GameObject ShoppingMallBuilding;
    public GameObject CinemaBuilding;
    public GameObject Offscreenindicator;
    public GameObject backBtn;

}
