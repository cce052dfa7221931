/*
 * Holds one player's identity and appearance indices as an asset and moves them to and from
 * storage through GameConfiguration. LoadData fills the fields from a stored copy and SaveData
 * writes them back. Both share the private data instance, which is created or loaded on first use
 * and then reused.
 */
using UnityEngine;

//CHARACTER DATA SCIRPTABLE OBJECT
[System.Serializable]
[CreateAssetMenu(fileName = "CharacterData", menuName = "ScriptableObjects/CharacterData", order = 1)]
public class CharacterData : ScriptableObject
{
    public string PlayerID;
    public string PlayerAddress;
    public string PlayerName = "";
    public string PlayerAvatar = "";

    public int PlayerBody;
    public int BodyColor;
    public int PlayerHair;
    public int PlayerShirt;
    public int PlayerPants;
    public int PlayerShoes;

    /// <summary>
    /// Cached copy shared by every load and save; once set, later LoadData calls copy from it again
    /// rather than reading storage anew.
    /// </summary>
    private CharacterData data;

    //Need not to LOad the data when using the json data api method rather than the scriptable object
    public void LoadData()
    {
        if (data == null)
        {
            data = GameConfiguration.Load();
        }

        PlayerID = data.PlayerID;
        PlayerAddress = data.PlayerAddress;
        PlayerName = data.PlayerName;
        PlayerAvatar = data.PlayerAvatar;

        PlayerBody = data.PlayerBody;
        BodyColor = data.BodyColor;
        PlayerHair = data.PlayerHair;
        PlayerShirt = data.PlayerShirt;
        PlayerPants = data.PlayerPants;
        PlayerShoes = data.PlayerShoes;
    }

    public void SaveData()
    {
        if (data == null)
        {
            data = CreateInstance<CharacterData>();
        }

        data.PlayerID = PlayerID;
        // The address is read from the stored player account key, not taken from PlayerAddress, so
        // a value set on this field is not what gets saved.
        data.PlayerAddress = GameConfiguration.GetStringValue(GameConfiguration.PlayerAccountKey);
        data.PlayerName = PlayerName;
        data.PlayerAvatar = PlayerAvatar;

        data.PlayerBody = PlayerBody;
        data.BodyColor = BodyColor;
        data.PlayerHair = PlayerHair;
        data.PlayerShirt = PlayerShirt;
        data.PlayerPants = PlayerPants;
        data.PlayerShoes = PlayerShoes;

        GameConfiguration.Save(data);
    }

    public void SaveData(CharacterData _data)
    {
        data = _data;
        GameConfiguration.Save(data);
    }
}
