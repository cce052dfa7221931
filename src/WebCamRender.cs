/*
 * While enabled, the mesh shows a webcam feed shared by every instance through one static
 * WebCamTexture, and its original texture is kept for restoring. The share button label switches
 * between its two texts on enable and disable. Disabling also calls DisablePlayerRendering on the
 * parent's PlayerRendering. SendVideoData copies each frame into a new Texture2D for that
 * component and reschedules itself while the camera plays.
 */
using Mirror;
using UnityEngine;

public class WebCamRender : MonoBehaviour
{
    Texture originalTexture;
    /// <summary>
    /// Static, so all instances share one camera texture, created once and reused.
    /// </summary>
    static WebCamTexture backCam;
    Texture2D myTex;
    bool isVideoRendering;


    private void OnEnable()
    {
        isVideoRendering = true;
        originalTexture = GetComponent<MeshRenderer>().material.mainTexture;
        if (backCam == null)
        {
            backCam = new WebCamTexture();
        }

        GetComponent<MeshRenderer>().material.mainTexture = backCam;

        if (!backCam.isPlaying)
        {
            backCam.Play();
        }
        GameplayUIManager.instance.swithcScreenButton.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "Stop Video Share";
        Invoke("SendVideoData", 0.001f);
    }

    void SendVideoData()
    {
        if (backCam.isPlaying)
        {
            Texture2D myTexture = GetTexture2DFromWebcamTexture(WebCamRender.backCam);
            transform.parent.GetComponent<PlayerRendering>().PlayerVideoEnabled(myTexture, true);
            // The per-frame copy is destroyed right after the call, so each frame allocates and
            // frees one Texture2D.
            Destroy(myTexture);
        }

        if (backCam.isPlaying)
            Invoke("SendVideoData", 0.001f);
    }

    Texture2D GetTexture2DFromWebcamTexture(WebCamTexture webCamTexture)
    {
        Texture2D frameTexture = new Texture2D(webCamTexture.width, webCamTexture.height);
        frameTexture.SetPixels(webCamTexture.GetPixels());
        frameTexture.Apply();

        return frameTexture;
    }
    private void OnDisable()
    {
        backCam.Stop();
        GetComponent<MeshRenderer>().material.mainTexture = originalTexture;
        if (backCam == null)
        {
            backCam = new WebCamTexture();
        }
        GameplayUIManager.instance.swithcScreenButton.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "Video Share";
        transform.parent.GetComponent<PlayerRendering>().DisablePlayerRendering();
    }
    
}
