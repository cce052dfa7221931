/*
 * Subclass of Mirror's `NetworkManager` with no added members, so it behaves exactly like the base
 * manager.
 */
using Mirror;
using UnityEngine;

public class NetworkManagerMetaVerse : NetworkManager
{

}
