/*
 * Serializable shapes for a player's profile and for a list of avatars, each wrapped with a
 * success flag and a message.
 */
using System;
using System.Collections.Generic;


[Serializable]
public class Player
{
    public string _id;
    public string address;
    public string name;
    public string avatar;
    /// <summary>
    /// Appearance parts are stored as integers, one field per slot.
    /// </summary>
    public int body;
    public int bodyColor;
    public int hair;
    public int shirt;
    public int pant;
    public int shoes;
    public DateTime createdAt;
    public DateTime updatedAt;
    private int __v;
}

[Serializable]
public class PlayerData
{
    public bool success;
    public string message;
    public Player player;
}


/// <summary>
/// Each Datum holds an avatar value, an avatarLocal value and a status flag.
/// </summary>
[Serializable]
public class Datum
{
    public string _id;
    public bool status;
    public string avatar;
    public DateTime createdAt;
    public DateTime updatedAt;
    public string avatarLocal;
}

[Serializable]
public class AvatarsData
{
    public bool success;
    public string message;
    public List<Datum> data;
}
