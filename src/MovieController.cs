/*
 * Serializable shapes for movie, showing slot and ticket data: AllMovies and AllTickets wrap a
 * success flag, a message and a list, and TicketStatus carries status, message and haveTicket.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class Movie
{
    public string _id;
    public string name;
    public string poster;
    public string movie;
    public string owner;
    public string createdAt;
    public string updatedAt;
    public List<MovieSlot> movieSlots;
    public string NFT1155Address;
    public int tokenId;
    public int chainId;
    public string mutoTokenAddress;
    public string marketplaceAddress;
    public string blockChainName;
    public string chain;
    public string posterLocal;
    public string movieLocal;
}

/// <summary>
/// MovieSlot and Slot have the same fields in a different order; JsonUtility matches by name, so
/// the same JSON fills either one.
/// </summary>
[System.Serializable]
public class MovieSlot
{
    public string _id;
    public string ticketPrice;
    public string endTime;
    public string startTime;
    /// <summary>
    /// Ticket prices are strings while totalTickets is an int.
    /// </summary>
    public int totalTickets;
    public string movieId;
    public int __v;
    public string createdAt;
    public string updatedAt;
}

[System.Serializable]
public class AllMovies
{
    public bool success;
    public string message;
    public List<Movie> movies;
}

[System.Serializable]
public class AllTickets
{
    public bool success;
    public string message;
    public List<Ticket> tickets;
}

/// <summary>
/// SelectedMovie has an int blockChain where Movie has chainId and chain, so the two are filled
/// from differently shaped JSON.
/// </summary>
[System.Serializable]
public class SelectedMovie
{
    public string _id;
    public int tokenId;
    public string name;
    public int blockChain;
    public string poster;
    public string posterLocal;
    public string movie;
    public string movieLocal;
    public string owner;
    public string createdAt;
    public string updatedAt;
    public int __v;
}

[System.Serializable]
public class Slot
{
    public string _id;
    public string endTime;
    public string startTime;
    public int totalTickets;
    public string ticketPrice;
    public string movieId;
    public int __v;
    public string createdAt;
    public string updatedAt;
}

/// <summary>
/// A Ticket holds movieId and slotId and also embeds full Slot and SelectedMovie objects, so the
/// ids and the full records travel together.
/// </summary>
[System.Serializable]
public class Ticket
{
    public string _id;
    public string movieId;
    public string slotId;
    public string creater;
    public string owner;
    public int quantity;
    public Slot slot;
    public SelectedMovie selectedMovie;
    public string movieUrl;
    public string posterUrl;
}


[System.Serializable]
public class TicketStatus
{
    public bool status;
    public string message;
    public bool haveTicket;
}
