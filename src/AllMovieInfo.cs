/*
 * Keeps one movie poster button's index and sprite. When the button is clicked, it highlights that
 * button among its siblings, enables the controls panel and writes the index to CinemaManager.
 * SetMovieData must run first, because the highlight uses the stored index as the child position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AllMovieInfo : MonoBehaviour
{
    int selectedMovie;
    public void SetMovieData(Movie _mov, Sprite _sp, int btn_Index)
    {
        selectedMovie = btn_Index;
        StartCoroutine(SetIcon(_sp));
    }

    IEnumerator SetIcon(Sprite icon)
    {
        yield return new WaitForEndOfFrame();
        GetComponent<Image>().sprite = icon;
    }

    /// <summary>
    /// Dims every sibling, shrinks it to 0.95 scale and hides its first child. It then gives the
    /// stored index full alpha, 1.05 scale and its first child shown. This assumes the index
    /// matches the button's position among its siblings.
    /// </summary>
    public void SelectedMovie()
    {
        Transform parent = EventSystem.current.currentSelectedGameObject.transform.parent;
        for (int i = 0; i < parent.childCount; i++)
        {
            parent.GetChild(i).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.7f);
            parent.GetChild(i).localScale = Vector3.one * 0.95f;
            parent.GetChild(i).gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }
        parent.GetChild(selectedMovie).gameObject.transform.GetChild(0).gameObject.SetActive(true);
        parent.GetChild(selectedMovie).GetComponent<Image>().color = new Color(1, 1, 1, 1);
        parent.GetChild(selectedMovie).localScale = Vector3.one * 1.05f;

        Transform controlsPanel = parent.parent.parent.parent.GetChild(3);
        controlsPanel.GetComponent<Button>().interactable = true;
        controlsPanel.GetChild(0).GetComponent<Text>().color = Color.white;

        CinemaManager.instance.selectedMovieIndex = selectedMovie;
    }
}
