/*
 * Holds the saved progress as a cross-scene singleton: the first instance survives scene loads and
 * later copies are destroyed. Every copy's Awake reloads the fields from PlayerPrefs. Other
 * scripts read and write these fields through instance and save the same keys themselves. Update
 * adds keyboard shortcuts that log or zero the saved values.
 */
using UnityEngine;

public class MyGameManager : MonoBehaviour
{
    public static MyGameManager instance;
    public int isGameFirstTime;
    public int gameLvFinishedNumber;
    public int isTreasure01;
    public int isTreasure02;
    public int isTreasure03;
    public int treasure01TicketNum;
    public int treasure02TicketNum;
    public int treasure03TicketNum;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if(instance != this)
        {
            Destroy(gameObject);
        }

        // GetInt returns 0 for a missing key, so on a fresh install every field starts at 0.
        isGameFirstTime = PlayerPrefs.GetInt("isGameFirstTime");
        gameLvFinishedNumber = PlayerPrefs.GetInt("gameLvFinishedNumber");
        isTreasure01 = PlayerPrefs.GetInt("isTreasure01");
        isTreasure02 = PlayerPrefs.GetInt("isTreasure02");
        isTreasure03 = PlayerPrefs.GetInt("isTreasure03");

        treasure01TicketNum = PlayerPrefs.GetInt("treasure01TicketNum");
        treasure02TicketNum = PlayerPrefs.GetInt("treasure02TicketNum");
        treasure03TicketNum = PlayerPrefs.GetInt("treasure03TicketNum");


        // First launch is detected by the flag not being 1. The flag is then saved as 1 and level
        // progress is zeroed, so this runs once per install.
        if (isGameFirstTime != 1)
        {
            isGameFirstTime = 1;
            PlayerPrefs.SetInt("isGameFirstTime", 1);
            
            gameLvFinishedNumber = 0;
            PlayerPrefs.SetInt("gameLvFinishedNumber", 0);
        }
        

    }

    // Start is called before the first frame update
    void Start()
    {
         
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            Debug.Log("gameLvFinishedNumber: " + gameLvFinishedNumber);
        }

        // W, R and T each zero a group of values both in memory and in PlayerPrefs, so the reset
        // survives a restart.
        if (Input.GetKeyDown(KeyCode.W))
        {
            gameLvFinishedNumber = 0;
            PlayerPrefs.SetInt("gameLvFinishedNumber", 0);
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            Debug.Log("isTreasure01: " + isTreasure01);
            Debug.Log("isTreasure02: " + isTreasure02);
            Debug.Log("isTreasure03: " + isTreasure03);
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            isTreasure01 = 0;
            PlayerPrefs.SetInt("isTreasure01", 0);

            isTreasure02 = 0;
            PlayerPrefs.SetInt("isTreasure02", 0);

            isTreasure03 = 0;
            PlayerPrefs.SetInt("isTreasure03", 0);
        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            treasure01TicketNum = 0;
            PlayerPrefs.SetInt("treasure01TicketNum", 0);

            treasure02TicketNum = 0;
            PlayerPrefs.SetInt("treasure02TicketNum", 0);

            treasure03TicketNum = 0;
            PlayerPrefs.SetInt("treasure03TicketNum", 0);
        }
    }
}
