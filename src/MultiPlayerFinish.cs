/*
 * Shows the result panel at the end of a multiplayer race, with both players' names, pictures and
 * win or loss labels. Open sets IsWinner before enabling the object, so OnEnable can enlarge the
 * winner's frame. On a win, iTween counts a prize of twice the world's entry fee up from zero, and
 * the coins are credited when the count ends. Home and Rematch both load the menu scene starting
 * on page 3.
 */
using UnityEngine;
using UnityEngine.UI;
using Parse;

public class MultiPlayerFinish : MonoBehaviour
{
    public static MultiPlayerFinish Instance;

    public StorePage_BM storePageRef;
    public GameObject[] objectsType1;
    public GameObject[] objectsType2;
    public GameObject[] objectsType3;
    public Text PlayerText, OpponentText;
    public Text CoinsText;
    public GameObject Prize;
    public GameObject[] CoinRef;
    public Transform coinFin;

    public Image Player, Opponent;
    public Text YourName, OpponentName;
    public bool IsWinner;
    public Button RematchButton;

    public Sprite[] AllPics;
    private float val = 1000;

    void Awake()
    {
        Instance = this;
    }

    Text prizeText;
    void Start()
    {
        // Names and picture indices come from ConnectingPlayers, and the indices must be valid for
        // AllPics.
        YourName.text = ConnectingPlayers.Player_Name.ToString();
        OpponentName.text = ConnectingPlayers.AiName.ToString();

        Player.sprite = AllPics[ConnectingPlayers.PlayerPicNo];
        Opponent.sprite = AllPics[ConnectingPlayers.AiProfilePicNo];
    }


    void OnEnable()
    {
        if (IsWinner)
        {
            Player.transform.parent.localScale = Vector3.one * 1.2f;
        }
        else
        {
            Opponent.transform.parent.localScale = Vector3.one * 1.2f;
        }
    }
    void OnDisable()
    {
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
    public void Open(bool isWin)
    {
        IsWinner = isWin;
        gameObject.SetActive(true);

        if (isWin)
        {
            AddPrize();
            PlayerText.text = "Winner";
            OpponentText.text = "Lost";
        }
        else
        {
            PlayerText.text = "Lost";
            OpponentText.text = "Winner";
        }
        Invoke("CallRunActions",1f);
    }

    void CallRunActions()
    {
    }

    #region WINNINGS
    void AddPrize()
    {
        Prize.SetActive(true);
        prizeText = Prize.GetComponentInChildren<Text>();
        // Multiplayer worlds are numbered from 3, so world 3 uses the first entry fee. Example: a
        // fee of 500 shows a prize of 1000.
        prizeText.text = (SelectMultiPlayerWorld.PayToPlay[SelectWorld_BM.selectedWorld - 3] *2).ToString();
        // iTween calls UpdateCoinsText on each step and CoinsAnimFinish after 2 seconds. Coins are
        // credited only then.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", (SelectMultiPlayerWorld.PayToPlay[SelectWorld_BM.selectedWorld - 3]*2), "onupdate", "UpdateCoinsText", "time", 2f, "easetype", iTween.EaseType.linear, "oncomplete", "CoinsAnimFinish"));
    }

    void UpdateCoinsText(int val)
    {
        prizeText.text = val.ToString();
    }

    void CoinsAnimFinish()
    {
        PlayerPrefManager.ADDCOINS(SelectMultiPlayerWorld.PayToPlay[SelectWorld_BM.selectedWorld - 3] * 2);
        prizeText.text = (SelectMultiPlayerWorld.PayToPlay[SelectWorld_BM.selectedWorld - 3]*2).ToString();
        // Shows the exact prize and the new balance after crediting.
        CoinsText.text = PlayerPrefManager.GET_COINS().ToString();
    }
    #endregion

    public void Home()
    {
        AllMenuController_BikeMaster.startwithPage = 3;
        loading.LoadTheLevel("MENU_BIKEMASTER");
    }

    public void Rematch()
    {
        AllMenuController_BikeMaster.startwithPage = 3;
        loading.LoadTheLevel("MENU_BIKEMASTER");

        RematchButton.interactable = false;
    }

    public void GotRematchRequest()
    {
        int cash = PlayerPrefManager.GET_COINS();

        // Opens the store when coins are below the entry fee; otherwise the method does nothing.
        if (cash < SelectMultiPlayerWorld.PayToPlay[SelectWorld_BM.selectedWorld - 3])
        {
            storePageRef.Open();
            return;
        }
    }

    public void OpenStore()
    {
        storePageRef.Open();
    }

}
