// The parts of the NFTs: their panels and the frames of Shoppingmall and Shop 1.
using UnityEngine;
using UnityEngine.UI;
using static Host.Kit;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace Host
{
    static partial class Scenes
    {
        /// <summary>
        /// Fills GameplayUIManager's NFT fields on the given canvas: the NFT button, the NFT detail
        /// panel, the ERC1155 quantity panel, and the buyer's info form. All the panels start
        /// hidden.
        /// </summary>
        internal static void NftUI(GameplayUIManager ui, Transform canvas)
        {
            ui.showNftBtn = Button("NftButton", canvas, "NFT", ui, nameof(GameplayUIManager.ShowNFTScreen), true);
            // The NFT button starts hidden.
            ui.showNftBtn.gameObject.SetActive(false);

            var panel = UI("NFTPanel", canvas, false).transform;
            var p = ui.nftPanel = panel.gameObject.Add<NFTPanel>();
            p.nftImage = Image("Image", panel);
            p.nameTxt = Text("Name", panel); p.idTxt = Text("Id", panel); p.adressTxt = Text("Address", panel);
            p.priceTxt = Text("Price", panel); p.blockChainTxt = Text("BlockChain", panel); p.chainTxt = Text("Chain", panel);
            p.tokenTxt = Text("Token", panel); p.descriptionTxt = Text("Description", panel);
            p.buyBtn = Button("BuyButton", panel, "Buy");
            p.cancelBtn = Button("CancelButton", panel, "Cancel");
            // The toast is built through NftToast, so it starts fully transparent.
            p.Set("nftOwnerToast", NftToast("OwnerToast", panel, "You already own this NFT"));

            var qty = UI("Buy1155Panel", canvas, false).transform;
            var q = ui.buy1155Panel = qty.gameObject.Add<Buy1155Quantity>();
            q.image = Image("Image", qty);
            q.totalQuantityTxt = Text("TotalQuantity", qty);
            var field = Input("QuantityField", qty, "Enter quantity...");
            // Restricts entry to whole numbers.
            field.contentType = InputField.ContentType.IntegerNumber;
            q.submitBtn = Button("SubmitButton", qty, "Buy");
            // Submit starts non-interactable.
            q.submitBtn.interactable = false;
            q.cancelBtn = Button("CancelButton", qty, "Cancel");
            // inputQuantity is the field's displayed text component, not a separate Text.
            q.Set("inputField", field).Set("inputQuantity", field.textComponent).Set("toastMsg", NftToast("QuantityToast", qty, ""));

            var info = UI("InfoPanel", canvas, false).transform;
            var f = info.gameObject.Add<InfoPanel>();
            var form = UI("Form", info).transform;
            // Each field sits in its own row under Form. Moving the placeholder to the last
            // sibling draws it above the field's other children. Every row reports end of editing
            // to GetInputIndex.
            InputField Row(string name, string hint)
            {
                var input = Input(name, UI(name + "Row", form).transform, hint);
                input.placeholder.transform.SetAsLastSibling();
                Bind(input.onEndEdit, f, nameof(InfoPanel.GetInputIndex));
                return input;
            }
            var who = Row("NameField", "Full name...");
            // SpecialCharacter on the name field gets the form as infoScript.
            who.gameObject.Add<SpecialCharacter>().Set("infoScript", f);
            var mail = Row("EmailField", "E-mail...");
            mail.contentType = InputField.ContentType.EmailAddress;
            // The e-mail field also calls EmailValidator, passing its own text component, after
            // GetInputIndex.
            Bind(mail.onEndEdit, f, nameof(InfoPanel.EmailValidator), mail.textComponent);
            var phone = Row("PhoneField", "Phone number...");
            phone.gameObject.Add<PhoneNumberValidation>().ContactNumberInputField = phone;
            Row("AddressField", "Address...");
            var confirm = Button("ConfirmButton", info, "Confirm", f, nameof(InfoPanel.Confirmation));
            // Confirm starts non-interactable.
            confirm.interactable = false;
            Button("CancelButton", info, "Cancel", f, nameof(InfoPanel.Cancel));
            f.nameValidatorToast = Text("NameToast", info, "Name must start with a letter").transform;
            f.nameValidatorToast.gameObject.SetActive(false);
            // The info form holds the quantity panel as buyScript, which links the form to the
            // 1155 purchase.
            f.Set("infoFormPanel", form).Set("confirmationBtn", confirm.transform).Set("buyScript", q)
                .Set("validatorToast", NftToast("EmailToast", info, "Please enter a valid e-mail"))
                .Set("connectionToast", NftToast("ConnectionToast", info, "Please connect your wallet"));
            // The manager keeps the info panel's Transform, not its InfoPanel component.
            ui.infoPanel = info;
        }

        /// <summary>A toast as the NFT scripts read it: an Image, its child 0 a Text, both transparent.</summary>
        static Transform NftToast(string name, Transform parent, string text)
        {
            var image = Image(name, parent);
            // Alpha 0 on both the Image and its Text keeps the toast invisible while it is in
            // place.
            image.color = new Color(1, 1, 1, 0);
            Text("Text", image.transform, text).color = new Color(1, 1, 1, 0);
            return image.transform;
        }

        /// <summary>
        /// Three frames. The request form sends only limit = 10.
        /// </summary>
        static void NftShoppingmall() => NftFrames(3, new FormRequestData { key = "limit", value = "10" });

        // Shop 1 sends the shop's owner in the first field's place (CustomWebRequest.GetForm).
        static void NftShop() => NftFrames(3, new FormRequestData { key = "owner" }, new FormRequestData { key = "limit", value = "10" });

        /// <summary>NFTsManager with the NFTs request (POST, answered into it), and picture frames on the wall
        /// ahead (tagged NFT, on the looked-at layer 8), each with its picture renderer.</summary>
        static void NftFrames(int count, params FormRequestData[] fields)
        {
            // Every field passed in goes into the POST form in order.
            Obj("NFTsRequest").Add<CustomWebRequest>().Set("POST", true).Set("postURL", Api + "nfts").Set("formRequestData", fields)
                .Set("isNftData", true).Set("nftsManager", Obj("NFTsManager").Add<NFTsManager>());
            for (int i = 0; i < count; i++)
            {
                // With count = 3, the frames are NFTFrame1 to NFTFrame3 at x = -3, 0 and 3, y 2, z
                // 8. They are spaced 3 apart, which fits the 2-wide boxes.
                var frame = Obj("NFTFrame" + (i + 1), null, new Vector3(-3 + 3 * i, 2, 8), typeof(NFT_Controller)).Tagged("NFT");
                frame.layer = 8;
                frame.Box(new Vector3(2, 2, 0.2f));
                // Each frame's picture renderer is a child object named Picture.
                frame.GetComponent<NFT_Controller>().Set("pictureObject", Obj("Picture", frame.transform).Add<MeshRenderer>());
            }
        }
    }
}
