// The parts of the cinema: its panels on the gameplay canvas, its parts of Environment, and the Cinema scene.
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using static Host.Kit;

namespace Host
{
    static partial class Scenes
    {
        /// <summary>A list panel: child 0 the title, 1 ScrollView/Viewport/Content, 2 cancel, 3 confirm (child 0 its label).</summary>
        static Transform ListPanel(string name, Transform canvas, string title, out Transform content)
        {
            var panel = UI(name, canvas, false).transform;
            Text("Title", panel, title);
            content = UI("Content", UI("Viewport", UI("ScrollView", panel).transform).transform).transform;
            Button("CancelButton", panel, "Cancel");
            Button("ConfirmButton", panel, "Confirm");
            return panel;
        }

        static CustomWebRequest Request(GameObject go, string url, bool post, string kind)
        {
            var r = go.Add<CustomWebRequest>().Set(post ? "POST" : "GET", true).Set(post ? "postURL" : "getURL", Api + url).Set(kind, true);
            return r;
        }

        static void CinemaUI(GameplayUIManager ui, Transform canvas)
        {
            var select = ListPanel("MovieSelectPanel", canvas, "Select a Movie", out var content).gameObject.Add<MovieSelectScreen>();
            var poster = Prefab("MoviePosterButton", typeof(RectTransform), typeof(Image), typeof(Button), typeof(AllMovieInfo), typeof(MovieButton));
            Image("Highlight", poster.transform, false);
            Text("Name", poster.transform);
            select.content = content;
            select.moviePosterBtnPrefab = poster.GetComponent<Button>();
            select.cancelBtn = select.transform.GetChild(2).GetComponent<Button>();
            select.confirmBtn = select.transform.GetChild(3).GetComponent<Button>();

            var buy = UI("TicketPurchasePanel", canvas, false);
            var screen = buy.Add<TicketPurchaseScreen>();
            var check = Request(buy, "tickets/check", true, "checkTicket");
            check.RunOnEnable = false;
            var ticket = UI("Ticket", buy.transform).transform;
            Text("Price", ticket);
            Text("MovieName", ticket);
            Image("Poster", ticket);
            var date = Button("DateDropDown", ticket, null, screen, nameof(TicketPurchaseScreen.DateDropDown)).transform;
            Text("Label", date);
            Image("Arrow", date);
            var options = UI("Options", date, false).transform;
            for (int i = 1; i <= 4; i++) Button("Option" + i, options, "", screen, nameof(TicketPurchaseScreen.SelectedDate));
            Text("Value", Text("Duration", ticket, "Duration").transform);
            Text("Value", Text("Tickets", ticket, "Tickets left").transform);
            Text("TimesLabel", ticket, "Show times");
            var slots = UI("TimeSlots", ticket).transform;
            for (int i = 1; i <= 4; i++) Button("Slot" + i, slots, "", screen, nameof(TicketPurchaseScreen.SelectedMovieSlot));
            screen.confirmBtn = Button("ConfirmButton", buy.transform, "Confirm");
            screen.cancelBtn = Button("CancelButton", buy.transform, "Cancel");
            var toast = Image("Toast", buy.transform);
            toast.color = new Color(1, 1, 1, 0);
            Text("Text", toast.transform, "Connecting to your wallet...").color = new Color(1, 1, 1, 0);
            screen.Set("ticket", ticket).Set("dateDropDown", date).Set("movieSelectionScreen", select.transform)
                .Set("metamaskConnectToast", toast.transform).Set("timeSlot_Sp", new[] { Sprite("SlotSelected"), Sprite("Slot") });

            var bought = ListPanel("PurchasedMoviesPanel", canvas, "", out content).gameObject;
            var tickets = bought.Add<PurchasedMoviesScreen>();
            Request(bought, "tickets", true, "isTicketsData");
            tickets.Set("titleTxt", bought.transform.GetChild(0).GetComponent<Text>());
            tickets.content = content;
            tickets.moviePosterBtnPrefab = Prefab("TicketMovieButton", typeof(RectTransform), typeof(Image), typeof(Button), typeof(SelectedMovieInfo)).GetComponent<Button>();
            tickets.cancelBtn = bought.transform.GetChild(2).GetComponent<Button>();
            tickets.confirmBtn = bought.transform.GetChild(3).GetComponent<Button>();

            ui.MovieSelectPanel = select;
            ui.CinemaTicketPurchasePanel = screen;
            ui.PurchasedMoviesScreen = tickets;
        }

        static void CinemaEnvironment()
        {
            var manager = Obj("CinemaManager");
            var cinema = manager.Add<CinemaManager>();
            Request(manager, "movies", false, "isMoviesData");
            var big = Obj("PosterScreens").transform;
            var small = Obj("SmallPosterScreens").transform;
            for (int i = 1; i <= 4; i++)
            {
                Obj("Poster" + i, big, typeof(MeshRenderer));
                Obj("SmallPoster" + i, small, typeof(MeshRenderer));
            }
            cinema.Set("moviePosterParent", big).Set("movieSmallPosterParent", small);
            Obj("TicketCounterDesk", null, new Vector3(40, 0, 33)).Box(new Vector3(4, 1, 1));
            Obj("NFTContractManager").Add<NFTContractManager>().tokenText = Text("TokenText", Canvas("ContractCanvas"));
        }

        /// <summary>What the cinema cutscene needs on the player: the walk-in mover and its camera.</summary>
        static void PlayerCinema(GameObject player, CustomCharacterController controller)
        {
            var walk = player.Add<AutoMoveAndRotate>();
            walk.moveUnitsPerSecond = Vector3.forward;
            walk.enabled = false;
            controller.cutsceneCamera = Obj("CutsceneCamera", player.transform, typeof(Camera)).Inactive();
        }

        static void Cinema()
        {
            EventSystemObject();
            Caldemex();
            var ui = GameplayUI();
            DecorCinemaSeats();

            Obj("CinemaScreen", null, new Vector3(0, 3, 12), typeof(MeshRenderer));
            Obj("MoviePoster", null, new Vector3(-6, 2, 12), typeof(MeshRenderer)).Add<MoviePoster>().movieInfo = MovieArt();
            var canvas = ui.transform.parent;
            ui.cinemaScreenObj = Image("FullScreen", canvas, false).gameObject;
            ui.fullScreenBtn = Button("FullScreenButton", canvas, "Full Screen");
            ui.fullScreenBtn.gameObject.SetActive(false);
            ui.fullScreenTxt = ui.fullScreenBtn.GetComponentInChildren<Text>(true);
            ui.enterBtnSprite = ui.fullScreenBtn.GetComponent<Image>().sprite = Sprite("EnterFullScreen");
            ui.exitBtnSprite = Sprite("ExitFullScreen");

            var cut = Obj("CinemaCutsceneController").Add<CinemaCutsceneController>();
            var scene = Obj("Cutscene");
            var fade = Canvas("CutsceneCanvas");
            var fader = Obj("Fade", fade).Add<Fader>();
            fader.Set("overlay", Image("Overlay", fade));
            cut.Set("cutsceneObj", scene).Set("cutsceneFader", fader).Set("cutSceneDuration", 3f)
                .Set("cutscenePlayerObj", Obj("CutscenePath", scene.transform, new Vector3(0, 0, -6)));
            cut.crossHair = canvas.Find("Crosshair").gameObject;
            cut.faderObj = Image("LoadFade", fade).gameObject;
            cut.backTriggerObj = Obj("BackTrigger", null, new Vector3(0, 0, -14)).Tagged("Back");
            cut.backTriggerObj.Box(new Vector3(3, 3, 1), true);
            cut.cutsceneSpawnPos = Obj("CutsceneSpawn", null, new Vector3(0, 0, -10)).transform;
        }

        static MovieInfo MovieArt()
        {
            var info = ScriptableObject.CreateInstance<MovieInfo>();
            info.name = "NightHarbourInfo";
            info.moviePoster = Sprite("NightHarbourPoster");
            return info;
        }
    }
}
