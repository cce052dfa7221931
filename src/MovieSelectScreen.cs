/*
 * Fills a content area with one poster button per movie from CinemaManager's shared data each time
 * the screen is enabled, and destroys those buttons and drops the cancel and confirm listeners
 * when it is disabled. Confirm starts non-interactable until EnableListenerOfConfirmBtn turns it
 * on. Clicking confirm asks GameplayUIManager to swap the movie-select panel for the
 * ticket-purchase panel. Cancel only deactivates the screen, which triggers the OnDisable cleanup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MovieSelectScreen : MonoBehaviour
{
    public static MovieSelectScreen instance;

    public Transform content;
    public Button moviePosterBtnPrefab;

    public Button cancelBtn;
    public Button confirmBtn;

    private Movie currentSelectedMovie;

    private List<Button> spawnedButtons = new List<Button>();

    private void Awake()
    {
        // The first instance to wake keeps the static slot, and later copies do not replace it.
        if (!instance)
        {
            instance = this;
        }
    }

    private void OnEnable()
    {
        confirmBtn.interactable = false;
        SpawnButtons();

        // Listeners are added on every enable and removed all at once in OnDisable, so reopening
        // the screen does not stack duplicate handlers.
        cancelBtn.onClick.AddListener(OnClickCancel);
        confirmBtn.onClick.AddListener(OnConfirmBtnClick);
    }

    private void OnDisable()
    {
        foreach (Transform child in content)
        {
            Destroy(child.gameObject);
        }

        spawnedButtons.Clear();

        cancelBtn.onClick.RemoveAllListeners();
        confirmBtn.onClick.RemoveAllListeners();
    }

    private void SpawnButtons()
    {
        AllMovies tempData = CinemaManager.instance.allMoviesData;

        List<Sprite> tempMoviesPoster = CinemaManager.instance.moviesPosterList;

        // Posters are matched to movies by index, so moviesPosterList must hold at least as many
        // entries as movies, in the same order.
        for (int i = 0; i < tempData.movies.Count; i++)
        {
            Button spawnedButton = Instantiate(moviePosterBtnPrefab);

            spawnedButton.transform.parent = content;
            spawnedButton.transform.localScale = new Vector3(1f, 1f, 1f);


            spawnedButton.transform.GetComponent<AllMovieInfo>().SetMovieData(tempData.movies[i], tempMoviesPoster[i],
                i);

            // Child index 1 of the prefab is expected to hold the title Text.
            spawnedButton.transform.GetChild(1).GetComponent<Text>().text = tempData.movies[i].name;
        }
    }

    public void OnConfirmBtnClick()
    {
        if (GameplayUIManager.instance)
        {
            GameplayUIManager.instance.ShowMovieSelectPanel(false);
            GameplayUIManager.instance.ShowTicketPurchasePanel(true);
        }
    }


    public void OnClickCancel()
    {
        gameObject.SetActive(false);
    }

    public void EnableListenerOfConfirmBtn()
    {
        confirmBtn.interactable = true;
    }

    public void GetData()
    {
        Debug.LogError("Total Movies : ");
    }

    public void ShowAllMovies()
    {
    }

    public void PurchaseMovieTicket()
    {
    }
}
