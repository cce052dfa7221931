// J16–J19: films, choosing a film, buying a ticket, watching; and the rules of the cinema panels.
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
            canvas.SetActive(false);
            ui = canvas.AddComponent<GameplayUIManager>();
            scenes.GetMethod("CinemaUI", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { ui, canvas.transform });
            scenes.GetMethod("CinemaEnvironment", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            canvas.SetActive(true);
            EngineHost.Run(1f);
        }

        public new void Dispose() { server.Dispose(); base.Dispose(); }

        static string Text(Transform t, string path) => t.Find(path).GetComponent<Text>().text;
        static void Press(Transform t, string path) => t.Find(path).GetComponent<Selectable>().Press();

        [Fact]
        public void PostersArriveInListOrderAndOnlyTheFirstFourGoOnTheScreens()
        {
            var widths = CinemaManager.instance.moviesPosterList.Select(s => s.texture.width).ToArray();
            Assert.Equal(new[] { 101, 102, 103, 104, 105 }, widths);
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
            Assert.Equal("01:45", Text(ticket, "Duration/Value"));
            Assert.Equal("Price : 25", Text(ticket, "Price"));
            ui.ShowTicketPurchasePanel(false);
            CinemaManager.instance.selectedMovieIndex = 1;
            ui.ShowTicketPurchasePanel(true);
            Assert.Equal("01:05", Text(ticket, "Duration/Value"));
            Assert.Equal("Paper Moons", Text(ticket, "MovieName"));
        }

        [Fact]
        public void DatesAreGroupedInOrderAndASlotOnTheSecondDateConfirmsThatSlot()
        {
            var slots = CinemaManager.instance.allMoviesData.movies[0].movieSlots;
            slots.Insert(1, slots[2]); slots.RemoveAt(3); // s11 (1 June), s13 (2 June), s12 (1 June), s14 (2 June)
            ui.ShowTicketPurchasePanel(true);
            var ticket = ui.CinemaTicketPurchasePanel.transform.Find("Ticket");
            Assert.Equal(new[] { "18:45", "21:00" }, Shown(ticket.Find("TimeSlots")));
            Press(ticket, "DateDropDown");
            Assert.Equal(new[] { "2024-06-01", "2024-06-02" }, Shown(ticket.Find("DateDropDown/Options")));
            Press(ticket, "DateDropDown/Options/Option2");
            Assert.Equal(new[] { "17:00", "20:15" }, Shown(ticket.Find("TimeSlots")));
            Press(ticket, "TimeSlots/Slot2");
            Assert.Equal("12", Text(ticket, "Tickets/Value"));
            ui.CinemaTicketPurchasePanel.confirmBtn.GetComponent<Selectable>().Press();
            Assert.Equal("s14", ui.CinemaTicketPurchasePanel.GetComponent<CustomWebRequest>().slotId);
        }

        static string[] Shown(Transform parent) => parent.Cast<Transform>().Where(t => t.gameObject.activeSelf)
            .Select(t => t.GetChild(0).GetComponent<Text>().text).ToArray();

        [Fact]
        public void TheTicketListHasOneButtonPerFilmOrSaysThereIsNone()
        {
            var panel = ui.PurchasedMoviesScreen.transform;
            GameConfiguration.SetStringValue(GameConfiguration.PlayerAccountKey, "0x1111111111111111111111111111111111111111");
            ui.ShowPurchasedMoviesScreenPanel(true);
            EngineHost.Run(0.5f);
            Assert.Equal(2, panel.Find("ScrollView/Viewport/Content").childCount);
            Assert.Equal("Data Fetched Successfully!", Text(panel, "Title"));
            ui.ShowPurchasedMoviesScreenPanel(false);
            GameConfiguration.SetStringValue(GameConfiguration.PlayerAccountKey, "0x2222222222222222222222222222222222222222");
            ui.ShowPurchasedMoviesScreenPanel(true);
            EngineHost.Run(0.5f);
            Assert.Equal(0, panel.Find("ScrollView/Viewport/Content").childCount);
            Assert.Equal("Sorry no ticket available in current timeslot!", Text(panel, "Title"));
        }
    }
}
