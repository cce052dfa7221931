/*
 * Each movie button, when enabled, adds AllMovieInfo.SelectedMovie to its click and, a tenth of a
 * second later, collects the active MovieButtons in the scene. AssignMovie adds a second listener.
 * That listener stores the movie name, shows this button's selection marker, hides the others'
 * markers and enables the confirm button on MovieSelectScreen. OnDisable removes all runtime
 * listeners, so AssignMovie has to run again after the button is re-enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MovieButton : MonoBehaviour
{
    List<MovieButton> movieButtons = new List<MovieButton>();
    public int index;
    MovieInfo movieInfo;

    private void OnDisable()
    {
        gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
    }

    private void OnEnable()
    {
        #region Select Movie First then Enable Confirmation Button
        //Add EventListener to Selected Movie
        gameObject.GetComponent<Button>().onClick.AddListener(GetComponent<AllMovieInfo>().SelectedMovie);
        // The delay lets buttons enabled in the same frame be found as well.
        Invoke("FindAllButtons", 0.1f);
        #endregion
    }

    void FindAllButtons()
    {
        MovieButton[] allMovieBtns = FindObjectsOfType<MovieButton>();

        for (int i = 0; i < allMovieBtns.Length; i++)
        {
            // Appends without clearing, so after repeated enables a button can appear more than
            // once; ShowSelectedText still gives each copy the same state.
            movieButtons.Add(allMovieBtns[i]);
        }
    }

    void ShowSelectedText(MovieButton button)
    {
        for (int i = 0; i < movieButtons.Count; i++)
        {
            if (button == movieButtons[i])
            {
                // Child index 1 is the selection marker, so every button needs at least two
                // children.
                movieButtons[i].transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                movieButtons[i].transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }

    public void AssignMovie(MovieInfo info)
    {
        movieInfo = info;

        gameObject.GetComponent<Button>().onClick.AddListener(OnMovieBtnClick);
    }

    public void OnMovieBtnClick()
    {
        GameConfiguration.SetStringValue(GameConfiguration.SelectedMovieKey, movieInfo.name);

        ShowSelectedText(this);
        if (MovieSelectScreen.instance)
        {
            MovieSelectScreen.instance.EnableListenerOfConfirmBtn();
        }
    }
}
