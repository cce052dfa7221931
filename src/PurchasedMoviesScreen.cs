/*
 * Lists the movies the player holds tickets for, with one poster button per distinct movie.
 * Enabling the screen makes confirm non-interactable, hooks both buttons and shows a waiting
 * title. SetTicketsData then supplies the tickets and builds the buttons, skipping any ticket
 * whose movie _id is already in selectedMoviesList. SetSelectedMovie records the chosen movie, and
 * confirm asks the character controller to load the cinema scene and passes it that movie.
 * Disabling destroys the buttons and clears both lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PurchasedMoviesScreen : MonoBehaviour
{
    public static PurchasedMoviesScreen instance;

    [SerializeField]
    private Text titleTxt;
    public Transform content;
    public Button moviePosterBtnPrefab;

    public Button cancelBtn;
    public Button confirmBtn;

    [SerializeField]
    private List<Button> spawnedButtons = new List<Button>();

    [SerializeField]
    private AllTickets ticketsData;


    [SerializeField]
    private List<SelectedMovie> selectedMoviesList = new List<SelectedMovie>();

    [SerializeField]
    private SelectedMovie currentSelectedMovie;

    private void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
    }

    private void OnEnable()
    {
        confirmBtn.interactable = false;

        cancelBtn.onClick.AddListener(OnClickCancel);
        confirmBtn.onClick.AddListener(OnConfirmBtnClick);


        // The title keeps this waiting text until SetTicketsData runs.
        titleTxt.text = "Please wait! Fetching Data!";
    }

    private void OnDisable()
    {
        foreach (Transform child in content)
        {
            Destroy(child.gameObject);
        }
        spawnedButtons.Clear();
        selectedMoviesList.Clear();
        cancelBtn.onClick.RemoveAllListeners();
        confirmBtn.onClick.RemoveAllListeners();
    }

    private void SpawnButtons()
    {
        // For example, tickets for movies A, A and B produce two buttons: A from ticket 0 and B
        // from ticket 2.
        for (int i = 0; i < ticketsData.tickets.Count; i++)
        {
            //first movie must be added
            if (i == 0)
            {
                // The first ticket skips the duplicate check, because selectedMoviesList is
                // emptied on every disable.
                selectedMoviesList.Add(ticketsData.tickets[i].selectedMovie);

                Button spawnedButton = Instantiate(moviePosterBtnPrefab);
                spawnedButton.transform.parent = content;
                spawnedButton.transform.localScale = new Vector3(1f, 1f, 1f);

               
                // Copies the ticket's poster and movie URLs into the movie's local fields before
                // SelectedMovieInfo receives the movie.
                ticketsData.tickets[i].selectedMovie.posterLocal = ticketsData.tickets[i].posterUrl;
                ticketsData.tickets[i].selectedMovie.movieLocal = ticketsData.tickets[i].movieUrl;

                spawnedButton.transform.GetComponent<SelectedMovieInfo>().SetMovieData(ticketsData.tickets[i].selectedMovie);

                spawnedButtons.Add(spawnedButton);
            }
            else
            {
                //ticket already exist 
                bool toBeContinue = false;

                //loop over all ticket list if ticket already exist
                for (int j = 0; j < selectedMoviesList.Count; j++)
                {
                    // The scan continues after a match, and a single match is enough to skip this
                    // ticket.
                    if (ticketsData.tickets[i].selectedMovie._id == (selectedMoviesList[j]._id))
                    {
                        toBeContinue = true;
                    }
                }

                //if exist then continue if not go for further code
                if (!toBeContinue)
                {
                    selectedMoviesList.Add(ticketsData.tickets[i].selectedMovie);

                    Button spawnedButton = Instantiate(moviePosterBtnPrefab);
                    spawnedButton.transform.parent = content;
                    spawnedButton.transform.localScale = new Vector3(1f, 1f, 1f);

                    //setting movie poster 
                    ticketsData.tickets[i].selectedMovie.posterLocal = ticketsData.tickets[i].posterUrl;
                    ticketsData.tickets[i].selectedMovie.movieLocal = ticketsData.tickets[i].movieUrl;

                    spawnedButton.transform.GetComponent<SelectedMovieInfo>().SetMovieData(ticketsData.tickets[i].selectedMovie);

                    spawnedButtons.Add(spawnedButton);

                }
            }


        }

        // With zero tickets the loop does nothing, so no buttons are created and this message is
        // shown.
        if (ticketsData.tickets.Count < 1)
        {
            titleTxt.text = "Sorry no ticket available in current timeslot!";
        }
        else
        {
            titleTxt.text = "Data Fetched Successfully!";
        }


    }

    public void OnConfirmBtnClick()
    {
        Debug.Log("Call server that this movie is selected");

        // The scene load is requested first, and then the movie recorded through SetSelectedMovie
        // is handed over.
        CaldemexManager.instance?.characterController.MethodForLoadingCinemaSceneOutside();
        CaldemexManager.instance?.characterController.SetSelectedMovie(currentSelectedMovie);
    }


    public void OnClickCancel()
    {
        gameObject.SetActive(false);
    }

    public void SetTicketsData(AllTickets tickets)
    {
        ticketsData = tickets;
        // Calling this again while the screen is open adds buttons only for movies not already
        // listed and keeps the earlier buttons.
        SpawnButtons();
    }

    public void SetSelectedMovie(SelectedMovie selected)
    {
        currentSelectedMovie = selected;
    }
}
