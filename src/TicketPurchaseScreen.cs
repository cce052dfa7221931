/*
 * Fills a ticket panel for the movie chosen in CinemaManager and sends a purchase request for a
 * picked show slot. OnEnable reads the movie and fills the name, poster, price and duration from
 * its first slot. SetTicket then leads to CreateDateDictionary, SetDateDropDown, CreateTimeSlots
 * and SetEverySlotTickets, each calling the next, so dates, time buttons and the ticket count are
 * rebuilt in that order. Date and slot clicks rerun the later steps. Confirm passes movieSlotId to
 * CustomWebRequest and locks both buttons until the toast coroutine ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TicketPurchaseScreen : MonoBehaviour
{



    /// <summary>
    /// Set only by the first enabled instance; later instances leave it pointing at the first.
    /// </summary>
    public static TicketPurchaseScreen instance;
    [SerializeField]
    int cinemaTicketsAvailable=50;
    /// <summary>
    /// Key is the date part of a slot start time. Value is "time|tickets" entries joined by commas,
    /// e.g. "18:30:00.000|40,21:00:00.000|25".
    /// </summary>
    Dictionary<string, string> slotsDateTimeDict = new Dictionary<string, string>();
    int ticketPrice=1000;
    public string MovieName;
    [SerializeField]
    Transform movieSelectionScreen;
    public Button confirmBtn;
    public Button cancelBtn;
    private Vector2 confirmPos;
    private Vector2 cancelPos;
    /// <summary>
    /// Ticket counts for the visible time-slot buttons of the current date, in button order, so a
    /// button's sibling index indexes it.
    /// </summary>
    List<string> ticketsAvailability = new List<string>();
    string selectedMmovieDuration;
    string availableMovieTickets;

    [SerializeField]
    Transform ticket;
    [SerializeField]
    Transform dateDropDown;

    string[] availableTimeSlots;


    [SerializeField]
    Sprite[] timeSlot_Sp;

    List<MovieSlot> movieSlots;
    Transform timeSlotsParent;
    bool isDropDownOpen;
    /// <summary>
    /// Index in movieSlots of the highlighted slot button's slot, used when confirming.
    /// </summary>
    int movieSlotId;

    string movieOwner;

    int availableTickets;

    [SerializeField]
    private Transform metamaskConnectToast;

    Movie _movie;
    float currticketPrice;
    /// <summary>
    /// Listeners are added on every enable and removed in OnDisable; without that removal each
    /// reopen would stack another handler.
    /// </summary>
    private void OnEnable()
    {
        if(instance==null)
        instance = this;
        _movie= CinemaManager.instance?.allMoviesData.movies[CinemaManager.instance.selectedMovieIndex];
        SetTicket(_movie);
        movieOwner= _movie.owner;
        confirmBtn.onClick.AddListener(OnClickConfirm);
        cancelBtn.onClick.AddListener(OnClickCancel);
        cancelPos=cancelBtn.GetComponent<RectTransform>().localPosition;
        confirmPos=confirmBtn.GetComponent<RectTransform>().localPosition;
        confirmBtn.interactable=cancelBtn.interactable=true;
    }

    public void UpdateCoins()
    {
    }

    private void SetTicket(Movie _mov)
    {
        ticket.GetChild(1).GetComponent<Text>().text=_mov.name;
        ticket.GetChild(2).GetComponent<Image>().sprite=CinemaManager.instance.moviesPosterList[CinemaManager.instance.selectedMovieIndex];
        movieSlots=_mov.movieSlots;
        timeSlotsParent=ticket.GetChild(7);
        // Price and duration always come from the first slot, whichever slot is later picked.
        currticketPrice=float.Parse(movieSlots[0].ticketPrice);
        Debug.LogError(movieSlots[0].ticketPrice);
        ticket.GetChild(0).GetComponent<Text>().text="Price : "+currticketPrice.ToString();
        string start=movieSlots[0].startTime;
        string end=movieSlots[0].endTime;
        // Keeps the time after 'T', drops fractional seconds after '.', and splits it into hours,
        // minutes and seconds.
        string[] startParts= start.Split(new[]{'T'})[1].Split(new[]{'.'})[0].Split(new[]{':'});
        string[] endParts= end.Split(new[]{'T'})[1].Split(new[]{'.'})[0].Split(new[]{':'});
        int h = int.Parse(endParts[0]) - int.Parse(startParts[0]);
        int m= int.Parse(endParts[1])-int.Parse(startParts[1]);
        
        string duration;
        // Negative minutes borrow an hour. Start 18:45, end 20:30 gives h=2, m=-15, then 1 hour
        // 45, shown as "01:45". Start 18:00, end 19:05 gives "01:05".
        if(m>=0)
        {
            if(m<10)
            duration= "0"+h.ToString()+":0"+m.ToString();
            else
            duration= "0"+h.ToString()+":"+m.ToString();
        }
        else 
        {
            int m2=60-Mathf.Abs(m);
            int h2=h-1;
            if(m2<10)
            duration= "0"+h2.ToString()+":0"+m2.ToString();
            else
            duration= "0"+h2.ToString()+":"+m2.ToString();
        } 
        ticket.GetChild(4).GetChild(0).GetComponent<Text>().text=duration;

        CreateDateDictionary();

    }

     void CreateDateDictionary()
    {
        slotsDateTimeDict.Clear();
        // Slots sharing a date are appended to that date's entry, so their order follows
        // movieSlots.
        for(int i=0;i<movieSlots.Count;i++)
        {
            string[] stringList=movieSlots[i].startTime.Split(new[]{'T'});
            if(slotsDateTimeDict.ContainsKey(stringList[0]))
            {
                string str = slotsDateTimeDict[stringList[0]];
                str+=","+stringList[1]+"|"+movieSlots[i].totalTickets;
                slotsDateTimeDict[stringList[0]]=str;
            }
            else
            {
                slotsDateTimeDict.Add(stringList[0], stringList[1]+"|"+movieSlots[i].totalTickets);
            }
        }
       
       SetDateDropDown();
    }

    private void SetDateDropDown()
    {
        // Dates keep dictionary order, and the first is preselected. This needs at least one slot
        // and at least as many option children as dates.
        List<string> dates = new List<string>(slotsDateTimeDict.Keys);
        dateDropDown.GetChild(0).GetComponent<Text>().text = dates[0];
        Transform parent=dateDropDown.GetChild(2);
        for(int i=0;i<parent.childCount;i++)
        {
            parent.GetChild(i).gameObject.SetActive(false);
        }
        for(int i=0;i<dates.Count;i++)
        {
            parent.GetChild(i).GetChild(0).GetComponent<Text>().text=dates[i];
            parent.GetChild(i).gameObject.SetActive(true);
        }

        CreateTimeSlots(dates[0]);
        
    }

    private void CreateTimeSlots(string dictKey)
    {
       string[] gettingSlots=slotsDateTimeDict[dictKey].Split(new[]{','});
       
       // Hides every slot button first, so buttons left over from a date with more slots don't
       // stay visible.
       for(int i=0;i<timeSlotsParent.childCount;i++)
        {
            timeSlotsParent.GetChild(i).gameObject.SetActive(false);
        }
        ticketsAvailability.Clear();

       for(int i=0;i<gettingSlots.Length;i++)
       {
            string[] time_ticketsAvailable= gettingSlots[i].Split('|');
            ticketsAvailability.Add(time_ticketsAvailable[1]);
            string[] time= time_ticketsAvailable[0].Split(new[]{'.'});
            Transform slot=timeSlotsParent.GetChild(i);
            slot.gameObject.SetActive(true);
            string[] timeParts= time[0].Split(new[]{':'});
            // Shows only hours and minutes, e.g. "18:30:00.000" becomes "18:30".
            slot.GetChild(0).GetComponent<Text>().text= timeParts[0] +":"+timeParts[1];

       }
       // A new date always starts with its first slot highlighted.
       SetEverySlotTickets(0);
    }

    void SetEverySlotTickets(int slot)
    {

        for(int i=0;i<timeSlotsParent.childCount;i++)
        {
            // Sprite 1 marks the unselected look and sprite 0 the selected one.
            timeSlotsParent.GetChild(i).GetComponent<Image>().sprite=timeSlot_Sp[1];
        }
        
        timeSlotsParent.GetChild(slot).GetComponent<Image>().sprite=timeSlot_Sp[0];

        ticket.GetChild(5).GetChild(0).GetComponent<Text>().text=ticketsAvailability[slot];
        
        string date = dateDropDown.GetChild(0).GetComponent<Text>().text;
        movieSlotId = movieSlots.IndexOf(movieSlots.FindAll(s => s.startTime.Split(new[]{'T'})[0] == date)[slot]);

        availableTickets=movieSlots[movieSlotId].totalTickets;

    }

    public void SelectedMovieSlot()
    {
        // The clicked button's position among its siblings is used as the slot index, so button
        // order must match ticketsAvailability.
        int id= EventSystem.current.currentSelectedGameObject.transform.GetSiblingIndex();
        SetEverySlotTickets(id);
        
    }

    

    /// <summary>
    /// Toggles the option list and keeps isDropDownOpen in step with its visibility.
    /// </summary>
    public void DateDropDown()
    {
       if(isDropDownOpen==false)
       {
            dateDropDown.GetChild(2).gameObject.SetActive(true);
            isDropDownOpen=true;
            return;
       }
       dateDropDown.GetChild(2).gameObject.SetActive(false);
       isDropDownOpen=false;
    }
    public void SelectedDate()
    {
        var option = EventSystem.current.currentSelectedGameObject.transform;
       // The option's label text is used as the dictionary key for CreateTimeSlots.
       string date = option.GetChild(0).GetComponent<Text>().text;

        dateDropDown.GetChild(0).GetComponent<Text>().text = date;
        dateDropDown.GetChild(2).gameObject.SetActive(false);
        isDropDownOpen=false;
        CreateTimeSlots(date);

    }

    

    public void OnClickConfirm()
    {
        var fi= NFTContractManager.instance.tokenText.text.Split(new[]{':'});
        // Hands the slot id to the request component before INIT, which reads it.
        GetComponent<CustomWebRequest>().slotId= _movie.movieSlots[movieSlotId]._id;
        GetComponent<CustomWebRequest>().INIT();
        // Disabled until ConnectionToast finishes, so one click sends one request.
        confirmBtn.interactable=cancelBtn.interactable=false;
        StartCoroutine(ConnectionToast());
    }


    /// <summary>
    /// Shows the toast at full opacity for 2 s. It then fades alpha by frame time over about 1 s,
    /// forces it to 0, and re-enables the buttons 5 s later, about 8 s in all.
    /// </summary>
    private IEnumerator ConnectionToast()
    {
        var connectionToastImage = metamaskConnectToast.GetComponent<Image>();
        var connectiontoastText = metamaskConnectToast.GetChild(0).GetComponent<Text>();
        //Set Image & Text Visible  
        connectionToastImage.color = Color.white;
        connectiontoastText.color = Color.white;

        //Wait to Start Fade Out
        yield return new WaitForSeconds(2.0f);

        //Fade Out Image & Text
        float alpha = 1.0f;
        while (alpha >= 0)
        {
            connectionToastImage.color = new Color(1.0f, 1.0f, 1.0f, alpha);
            connectiontoastText.color = new Color(1.0f, 1.0f, 1.0f, alpha);

            alpha -= Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForEndOfFrame();

        //Set Image & Text Invisible  
        connectionToastImage.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        connectiontoastText.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

        yield return new WaitForSeconds(5.0f);

        cancelBtn.interactable=confirmBtn.interactable=true;


    }


    public void CallContractToBuy()
    {

    }

    public void OnClickCancel()
    {
        this.gameObject.SetActive(false);
        movieSelectionScreen.gameObject.SetActive(true);
    }

    private void OnDisable()
    {
        // Undoes AllignCancelToCenter so the next opening starts from the layout positions
        // recorded in OnEnable.
        confirmBtn.GetComponent<RectTransform>().localPosition=confirmPos;
        cancelBtn.GetComponent<RectTransform>().localPosition=cancelPos;
        
        confirmBtn.onClick.RemoveAllListeners();
        cancelBtn.onClick.RemoveAllListeners();
    }

    public void ShowMessage()
    {
        
        // a is the stored seat value and b is the purchase value for the player's account key.
        int a= GameConfiguration.GetIntValue(GameConfiguration.CinemaSeatsKey);
        int b= GameConfiguration.GetIntValue(GameConfiguration.PlayerAccountKey + GameConfiguration.CinemaTicketPurchasedKey);

            // Confirm stays visible only when a is below cinemaTicketsAvailable and b is 0. Every
            // other case hides it and centers cancel.
            if(a<cinemaTicketsAvailable )
        {
            if(b==0)
            {
                confirmBtn.gameObject.SetActive(true);
            }
            else
            {
                confirmBtn.gameObject.SetActive(false);
                AllignCancelToCenter();
            }
        }
        else
        {
            if(b==0)
            {
                confirmBtn.gameObject.SetActive(false);
                AllignCancelToCenter();
            }
            else 
            {
                confirmBtn.gameObject.SetActive(false);
                AllignCancelToCenter();
            }
        }
        

    }

    public void ShowMessageToBuyTicketFromCounter()
    {
        confirmBtn.gameObject.SetActive(false);
        AllignCancelToCenter();
    }

    void AllignCancelToCenter()
    {
            var cancelRect = cancelBtn.GetComponent<RectTransform>();

            // Fixed local position, restored in OnDisable.
            cancelRect.localPosition=new Vector2(0,-250);
    }
}
