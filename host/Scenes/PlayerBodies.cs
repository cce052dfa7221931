// The player's bodies for customization: two bodies with their customization parts.
using UnityEngine;
using static Host.Kit;

namespace Host
{
    static partial class Scenes
    {
        /// <summary>How many choices of body colour, hair, shirt, pants and shoes each body has.</summary>
        const int Choices = 3;

        /// <summary>Child 0 the male body (Bodies[1]), child 1 the female body (Bodies[0]), as CharacterCustomizationUI reads them.</summary>
        static void PlayerBodies(GameObject player, CustomCharacterController controller)
        {
            var male = Body(player, "MaleBody");
            var female = Body(player, "FemaleBody");
            female.body.SetActive(false);
            controller.Bodies = new[] { female, male };
        }

        static Body Body(GameObject player, string name)
        {
            var go = Obj(name, player.transform);
            var hair = new GameObject[Choices];
            for (int i = 0; i < Choices; i++) hair[i] = Obj("Hair" + i, go.transform);
            var colors = new[] { new Color(0.9f, 0.75f, 0.6f), new Color(0.7f, 0.5f, 0.35f), new Color(0.4f, 0.25f, 0.15f) };
            var parts = new BodyParts
            {
                PlayerBodyColor = new PlayerBodyColor { bodyColors = colors, itemSkinnedRenderer = Obj("Skin", go.transform).Add<SkinnedMeshRenderer>() },
                HairItems = new PlayerHairItem { itemPrefabs = hair },
                ShirtItems = Clothes(go, "Shirt"), PantsItems = Clothes(go, "Pants"), ShoesItems = Clothes(go, "Shoes"),
            };
            go.Add<CharacterCustomizationManager>().bodyParts = parts;
            return new Body { body = go, avatar = new Avatar { name = name + "Avatar" }, AnimController = new RuntimeAnimatorController { name = name + "Controller" } };
        }

        /// <summary>A piece of clothing: its renderer, and one material per choice with a texture named after it.</summary>
        static PlayerBodyItem Clothes(GameObject body, string name)
        {
            var materials = new Material[Choices];
            for (int i = 0; i < Choices; i++)
                materials[i] = new Material { name = name + i, mainTexture = new Texture2D(4, 4) { name = name + i } };
            return new PlayerBodyItem { itemMaterials = materials, itemSkinnedRenderer = Obj(name, body.transform).Add<SkinnedMeshRenderer>() };
        }
    }
}
