// Films, choosing a film, buying a ticket, watching; and the rules of the cinema panels.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The host's cinema parts (CinemaEnvironment, CinemaUI) built in this process against a backend stand-in.</summary>
    public class CinemaRulesTests : EngineTest, IDisposable
    {
        readonly Backend.Server server = new Backend.Server();
        readonly GameplayUIManager ui;

        public CinemaRulesTests()
        {
            var host = Assembly.Load("Host");
            var session = Activator.CreateInstance(host.GetType("Host.Session"), Activator.CreateInstance(host.GetType("Host.Options")), TextWriter.Null);
            session.GetType().GetProperty("Api").SetValue(session, server.Url);
            var scenes = host.GetType("Host.Scenes");
            scenes.GetField("session", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, session);
            new GameObject("EventSystem", typeof(EventSystem));
            var canvas = new GameObject("GameplayCanvas", typeof(RectTransform));
            // The canvas stays inactive while GameplayUIManager is added and CinemaUI fills it,
            // and is activated only afterwards, so activation sees the finished hierarchy.
            canvas.SetActive(false);
            ui = canvas.AddComponent<GameplayUIManager>();
            scenes.GetMethod("CinemaUI", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { ui, canvas.transform });
            scenes.GetMethod("CinemaEnvironment", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            canvas.SetActive(true);
            // Lets a second of frames run so that the requests started during setup complete; a
            // web request here finishes only at the start of a later frame.
            EngineHost.Run(1f);
        }

        /// <summary>
        /// Hides the base Dispose: the server is shut down first, then the base cleanup runs.
        /// </summary>
        public new void Dispose() { server.Dispose(); base.Dispose(); }

        static string Text(Transform t, string path) => t.Find(path).GetComponent<Text>().text;
        /// <summary>
        /// The bool returned by Press is ignored, so a press on an inactive or non-interactable
        /// control does nothing here.
        /// </summary>
        static void Press(Transform t, string path) => t.Find(path).GetComponent<Selectable>().Press();

        [Fact]
        public void PostersArriveInListOrderAndOnlyTheFirstFourGoOnTheScreens()
        {
            // Each poster has a different width, so comparing widths checks both which posters
            // arrived and their order.
            var widths = CinemaManager.instance.moviesPosterList.Select(s => s.texture.width).ToArray();
            Assert.Equal(new[] { 101, 102, 103, 104, 105 }, widths);
            // Both screen groups must show the first four posters in list order; the fifth is left
            // off.
            foreach (var screens in new[] { "PosterScreens", "SmallPosterScreens" })
                Assert.Equal(new[] { 101, 102, 103, 104 }, GameObject.Find(screens).transform.Cast<Transform>()
                    .Select(t => t.GetComponent<MeshRenderer>().material.mainTexture.width));
        }

        [Fact]
        public void TheLengthComesFromTheFirstSlotAndBorrowsAnHourWhenTheMinutesRunNegative()
        {
            var ticket = ui.CinemaTicketPurchasePanel.transform.Find("Ticket");
            CinemaManager.instance.selectedMovieIndex = 0;
            ui.ShowTicketPurchasePanel(true);
            // The first film's length, taken from its first slot.
            Assert.Equal("01:45", Text(ticket, "Duration/Value"));
            Assert.Equal("Price : 25", Text(ticket, "Price"));
            // The panel is closed before the index changes, so that reopening it recomputes the
            // ticket for the new film.
            ui.ShowTicketPurchasePanel(false);
            CinemaManager.instance.selectedMovieIndex = 1;
            ui.ShowTicketPurchasePanel(true);
            // The second film's length; by the test's name, this is the case where the minutes go
            // negative and an hour is borrowed.
            Assert.Equal("01:05", Text(ticket, "Duration/Value"));
            Assert.Equal("Paper Moons", Text(ticket, "MovieName"));
        }

        [Fact]
        public void DatesAreGroupedInOrderAndASlotOnTheSecondDateConfirmsThatSlot()
        {
            var slots = CinemaManager.instance.allMoviesData.movies[0].movieSlots;
            // Insert puts s13 at index 1, giving s11, s13, s12, s13, s14; RemoveAt(3) drops the
            // second s13, giving s11, s13, s12, s14.
            slots.Insert(1, slots[2]); slots.RemoveAt(3); // s11 (1 June), s13 (2 June), s12 (1 June), s14 (2 June)
            ui.ShowTicketPurchasePanel(true);
            var ticket = ui.CinemaTicketPurchasePanel.transform.Find("Ticket");
            // Although the slots are interleaved, the first date shows only its own two times.
            Assert.Equal(new[] { "18:45", "21:00" }, Shown(ticket.Find("TimeSlots")));
            Press(ticket, "DateDropDown");
            // The dates appear once each and in order, even though the slots are mixed.
            Assert.Equal(new[] { "2024-06-01", "2024-06-02" }, Shown(ticket.Find("DateDropDown/Options")));
            Press(ticket, "DateDropDown/Options/Option2");
            Assert.Equal(new[] { "17:00", "20:15" }, Shown(ticket.Find("TimeSlots")));
            Press(ticket, "TimeSlots/Slot2");
            // The ticket count of the slot that was picked.
            Assert.Equal("12", Text(ticket, "Tickets/Value"));
            ui.CinemaTicketPurchasePanel.confirmBtn.GetComponent<Selectable>().Press();
            // Confirming passes the chosen slot's id, s14, to the panel's CustomWebRequest.
            Assert.Equal("s14", ui.CinemaTicketPurchasePanel.GetComponent<CustomWebRequest>().slotId);
        }

        /// <summary>
        /// Reads the label text of each shown entry: only children whose own object is active,
        /// taking the Text on each child's first child.
        /// </summary>
        static string[] Shown(Transform parent) => parent.Cast<Transform>().Where(t => t.gameObject.activeSelf)
            .Select(t => t.GetChild(0).GetComponent<Text>().text).ToArray();

        [Fact]
        public void TheTicketListHasOneButtonPerFilmOrSaysThereIsNone()
        {
            var panel = ui.PurchasedMoviesScreen.transform;
            // Each account gets a different answer from the backend: the first has two tickets,
            // the second none.
            GameConfiguration.SetStringValue(GameConfiguration.PlayerAccountKey, "0x1111111111111111111111111111111111111111");
            ui.ShowPurchasedMoviesScreenPanel(true);
            // Half a second lets the ticket request finish before the list is read.
            EngineHost.Run(0.5f);
            Assert.Equal(2, panel.Find("ScrollView/Viewport/Content").childCount);
            Assert.Equal("Data Fetched Successfully!", Text(panel, "Title"));
            ui.ShowPurchasedMoviesScreenPanel(false);
            GameConfiguration.SetStringValue(GameConfiguration.PlayerAccountKey, "0x2222222222222222222222222222222222222222");
            ui.ShowPurchasedMoviesScreenPanel(true);
            EngineHost.Run(0.5f);
            // With no tickets, the list is left empty and the title says so.
            Assert.Equal(0, panel.Find("ScrollView/Viewport/Content").childCount);
            Assert.Equal("Sorry no ticket available in current timeslot!", Text(panel, "Title"));
        }
    }
    public class CinemaTests
    {
        const string World = HostRun.EnterWorld + "wait 1\n";
        /// <summary>
        /// The path prefix of the film buttons inside the film list.
        /// </summary>
        const string List = "MovieSelectPanel/ScrollView/Viewport/Content/";

        /// <summary>
        /// Every run here must finish without an EXCEPTION in the output.
        /// </summary>
        static string Run(string input)
        {
            var output = HostRun.Run(World + input);
            Assert.DoesNotContain("EXCEPTION", output);
            return output;
        }

        [Fact]
        public void TheMoviesRequestFillsTheFilmListInOrder()
        {
            var output = Run("walk CinemaCounter\nshow MovieSelectPanel\n");
            Assert.Contains("Movies Data received from API", output);
            var list = HostRun.Shown(output, "show MovieSelectPanel");
            // The position of each film's name in the printed list, or -1 if the name is missing.
            var names = new[] { "Night Harbour", "Paper Moons", "Glass Orchard", "Low Tide", "The Last Lantern" }.Select(n => list.IndexOf($"Name [text \"{n}\"]")).ToArray();
            // If any later name were missing, its -1 would break the ascending order, so this also
            // checks that all five are present; the list is passed as the failure message.
            Assert.True(names[0] >= 0 && names.SequenceEqual(names.OrderBy(i => i)), list);
        }

        [Fact]
        public void APosterThatFailsIsPassedOverAndTheLaterOnesStillLoad()
        {
            // Seeds movies.json with the second poster pointing at a path that does not exist, so
            // that one download fails.
            var output = HostRun.RunWithSeed(World + "wait 1\nshow PosterScreens\nwalk CinemaCounter\nshow MovieSelectPanel\n", "movies.json",
                movies => movies.Replace("images/poster2.png", "nothing/poster2.png"));
            Assert.DoesNotContain("EXCEPTION", output);
            var screens = HostRun.Shown(output, "show PosterScreens");
            // The posters on either side of the failed one still reach the screens.
            Assert.Contains("texture Texture2D 101x", screens);
            Assert.Contains("texture Texture2D 104x", screens);
            Assert.Contains("Name [text \"The Last Lantern\"]", HostRun.Shown(output, "show MovieSelectPanel"));
        }

        [Fact]
        public void PickingAFilmHighlightsItAndConfirmOpensItsTicketWhileCancelClosesTheList()
        {
            // Picks the second film, confirms it, cancels the ticket, then cancels the film list.
            var output = Run($"walk CinemaCounter\nclick {List}MoviePosterButton(Clone)#2\nshow MovieSelectPanel\nclick MovieSelectPanel/ConfirmButton\n"
                + "show MovieName\nclick TicketPurchasePanel/CancelButton\nclick MovieSelectPanel/CancelButton\nshow GameplayCanvas\n");
            var list = HostRun.Shown(output, "show MovieSelectPanel");
            // An unpicked film is drawn at alpha 0.7 with no Highlight; the picked one is at full
            // alpha and has Highlight.
            Assert.Contains("MoviePosterButton(Clone) [button, image  alpha 0.7]\n          Name [text \"Night Harbour\"]", list);
            Assert.Contains("MoviePosterButton(Clone) [button, image ]\n          Highlight\n          Name [text \"Paper Moons\"]", list);
            Assert.Contains("ConfirmButton [button]", list);
            Assert.Contains("MovieName [text \"Paper Moons\"]", HostRun.Shown(output, "show MovieName"));
            // Cancelling the film list removes it from the canvas.
            Assert.DoesNotContain("MovieSelectPanel", HostRun.Shown(output, "show GameplayCanvas"));
        }

        [Fact]
        public void AHeldSlotIsRefusedAndAFreeOneGoesOnToThePurchase()
        {
            // Walks to the counter, picks the first film and confirms it, which opens its ticket.
            var pick = $"walk CinemaCounter\nclick {List}MoviePosterButton(Clone)\nclick MovieSelectPanel/ConfirmButton\n";
            // First the ticket is shown and cancelled; then the second date's Slot2 is chosen and
            // confirmed, which is refused as held; then the player walks away, returns and
            // confirms Slot2 on the first date, which is free.
            var output = Run(pick + "show Ticket\nclick TicketPurchasePanel/CancelButton\nclick " + List + "MoviePosterButton(Clone)\nclick MovieSelectPanel/ConfirmButton\n"
                + "click DateDropDown\nshow Options\nclick Option2\nclick Slot2\nshow Ticket\nclick TicketPurchasePanel/ConfirmButton\nwait 0.5\nshow GameplayCanvas\n"
                + "walk StartPoint\n" + pick + "click Slot2\nclick TicketPurchasePanel/ConfirmButton\nwait 0.5\nshow TicketPurchasePanel\n");
            var first = HostRun.Shown(output, "show Ticket");
            // The first ticket opens on the first date with the first slot selected.
            foreach (var line in new[] { "Price [text \"Price : 25\"]", "MovieName [text \"Night Harbour\"]", "Label [text \"2024-06-01\"]", "Value [text \"01:45\"]",
                "Value [text \"40\"]", "Slot1 [button, image SlotSelected]\n      Text [text \"18:45\"]", "Slot2 [button, image Slot]\n      Text [text \"21:00\"]" })
                Assert.Contains(line, first);
            Assert.Contains("Option1 [button]\n    Text [text \"2024-06-01\"]\n  Option2 [button]\n    Text [text \"2024-06-02\"]", HostRun.Shown(output, "show Options"));
            // From the first Slot2 click onward, so the ticket checked next is the one for the
            // second date.
            var second = output.Substring(output.IndexOf("> click Slot2"));
            Assert.Contains("Value [text \"12\"]", HostRun.Shown(second, "show Ticket"));
            Assert.Contains("Slot2 [button, image SlotSelected]\n      Text [text \"20:15\"]", HostRun.Shown(second, "show Ticket"));
            var held = HostRun.Shown(output, "show GameplayCanvas");
            // A held slot produces this message and closes the ticket panel.
            Assert.Contains("MessageText [text \"You already have the ticket for this movie's timeslot!\"]", held);
            Assert.DoesNotContain("TicketPurchasePanel", held);
            // The backend's reply for the free slot appears in the output.
            Assert.Contains("\"haveTicket\":false", output);
            var free = HostRun.Shown(output, "show TicketPurchasePanel");
            // While the purchase goes on, confirm is disabled and the wallet message is shown.
            Assert.Contains("ConfirmButton [button disabled]", free);
            Assert.Contains("Text [text \"Connecting to your wallet...\"]", free);
        }
        [Fact]
        public void TheTicketListLeadsIntoTheCinemaWhereTheCutsceneGivesControlBackAndFullScreenToggles()
        {
            // Opens the ticket list at the entrance, picks the second ticket, confirms, then
            // checks the player during the cutscene and after it, and finally sits and toggles
            // full screen twice.
            var output = Run("walk CinemaEntrance\nwait 1\nshow PurchasedMoviesPanel\nclick PurchasedMoviesPanel/ScrollView/Viewport/Content/TicketMovieButton(Clone)#2\n"
                + "click PurchasedMoviesPanel/ConfirmButton\nwait 2\nshow Player_Talro\nshow GameplayCanvas\nwait 4\nshow Player_Talro\nshow\n"
                + "aim 1\nwait 0.3\nclick SitButton\nclick FullScreenButton\nshow GameplayCanvas\nclick FullScreenButton\nshow FullScreenButton\n");
            var list = HostRun.Shown(output, "show PurchasedMoviesPanel");
            Assert.Contains("Title [text \"Data Fetched Successfully!\"]", list);
            // One button per purchased film; the backend has two for this account.
            Assert.Equal(2, list.Split('\n').Count(l => l.Contains("TicketMovieButton(Clone)")));
            // The first show of the player falls in the cutscene, with its camera under the
            // player.
            Assert.Contains("CutsceneCamera", HostRun.Shown(output, "show Player_Talro"));
            Assert.DoesNotContain("Crosshair", HostRun.Shown(output, "show GameplayCanvas"));
            // Text from the last four-second wait onward, after the cutscene has ended.
            var after = output.Substring(output.LastIndexOf("> wait 4"));
            Assert.DoesNotContain("CutsceneCamera", HostRun.Shown(after, "show Player_Talro"));
            var scene = HostRun.Shown(after, "show");
            foreach (var part in new[] { "BackTrigger", "Crosshair", "FreeLookCameraRig(Clone)", "MoviePoster" }) Assert.Contains(part, scene);
            // The cutscene's controller is gone from the scene once control returns.
            Assert.DoesNotContain("CinemaCutsceneController", scene);
            // After the first toggle, full screen is on and the button offers to exit it.
            Assert.Contains("  FullScreen\n  FullScreenButton [button, image ExitFullScreen]\n    Text [text \"Exit Screen\"]", HostRun.Shown(after, "show GameplayCanvas"));
            // After the second toggle, the button offers full screen again.
            Assert.Contains("FullScreenButton [button, image EnterFullScreen]\n  Text [text \"Full Screen\"]", HostRun.Shown(after, "show FullScreenButton"));
        }
    }
}
