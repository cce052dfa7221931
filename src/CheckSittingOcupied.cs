/*
 * Holds a networked occupied flag for a seat. CmdPlayerSit sets it on the server, Mirror syncs it
 * to clients, and the UpdatePlayerSeat hook logs the change and stores the new value. IsOccupied
 * reads it.
 */
using Mirror;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CheckSittingOcupied : NetworkBehaviour
{
    [SyncVar(hook = nameof(UpdatePlayerSeat))]
    bool isoccupied;




    void Start()
    {
        // The flag starts cleared in any scene not named "Cinema".
        if (SceneManager.GetActiveScene().name != "Cinema")
            isoccupied = false;
    }

    public void UpdateSit(bool oldValue,bool newValue)
    {
        if (isLocalPlayer)
        {
            Debug.Log("HEHEHEHE00");
            UpdatePlayerSeat(oldValue, newValue);
            return;
        }

        Debug.Log("HEHEHEHE111111111" + isLocalPlayer);
    }

    [Command]
    public void CmdPlayerSit(bool val)
    {
        isoccupied = val;
    }

    public void UpdatePlayerSeat(bool oldValue, bool newValue)
    {

        Debug.Log("is occupied changed from " + oldValue + " to " + newValue);
        isoccupied = newValue;
    }

    public bool IsOccupied()
    {
        return isoccupied;
    }

}
