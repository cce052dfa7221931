// Saved data under the persistent data folder.
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SavedDataTests : EngineTest
    {
        [Fact]
        public void CharacterDataAndKeysAreSavedUnderTheDataFolderAndReadBack()
        {
            // The character asset goes through Save and the account key through SetStringValue, so
            // the test covers both ways data reaches the folder.
            var data = ScriptableObject.CreateInstance<CharacterData>();
            data.PlayerName = "Talro";
            data.PlayerHair = 3;
            GameConfiguration.Save(data);
            GameConfiguration.SetStringValue(GameConfiguration.PlayerAccountKey, "0xabc");

            // The character file must sit at ConfigurationData/CharacterSettings.SAM under
            // DataDir, and Load must hand back the saved fields.
            Assert.True(File.Exists(Path.Combine(DataDir, "ConfigurationData", "CharacterSettings.SAM")));
            var loaded = GameConfiguration.Load();
            Assert.Equal("Talro", loaded.PlayerName);
            Assert.Equal(3, loaded.PlayerHair);
            Assert.Equal("0xabc", GameConfiguration.GetStringValue(GameConfiguration.PlayerAccountKey));
        }

        [Fact]
        public void ANewCharacterDataLoadsWhatAnotherSaved()
        {
            var saved = ScriptableObject.CreateInstance<CharacterData>();
            saved.PlayerName = "Talro";
            saved.PlayerShoes = 2;
            saved.SaveData();
            // This second, separate instance can only get the values through what SaveData stored
            // and LoadData reads.
            var loaded = ScriptableObject.CreateInstance<CharacterData>();
            loaded.LoadData();
            Assert.Equal(("Talro", 2), (loaded.PlayerName, loaded.PlayerShoes));
        }

        [Fact]
        public void MissingCharacterFileGivesDefaultsAndAnError()
        {
            // Relies on no character file existing when the test starts; Load then gives an empty
            // PlayerName and logs the corruption message instead of throwing.
            var loaded = GameConfiguration.Load();
            Assert.Equal("", loaded.PlayerName);
            Assert.Contains("Failed to Load File or File is Corrupted!", Lines);
        }
    }
}
