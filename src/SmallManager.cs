/*
 * Runs one level scene: a countdown, a life count and a goal counter, with the start, win and lose
 * panels and the first spawner driven through SendMessage. GameStart begins the clock and
 * spawning. FixedUpdate ends the level when time or lives run out, and AddGoalValue ends it with a
 * win when the goal is reached, which also saves level progress in MyGameManager. The navigation
 * buttons share one held asynchronous load that LoadSceneNow releases after 1.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SmallManager : MonoBehaviour
{
    public static SmallManager instance;
    [SerializeField] private string menuSceneName;
    [SerializeField] private string thisSceneName;
    [SerializeField] private string nextSceneName;
    [SerializeField] private int gameLvNum;
    [SerializeField] private float levelTimeMax;
    [SerializeField] private Text levelTimeText;
    [SerializeField] private int lifeMax;
    [SerializeField] private GameObject[] lifeSprite;
    [SerializeField] private int goalValueMax;
    [SerializeField] private Text goalValueText;
    [SerializeField] private GameObject[] spawners;
    [SerializeField] private GameObject startPanel;
    [SerializeField] private GameObject winPanel;
    [SerializeField] private GameObject losePanel;
    [SerializeField] private GameObject loadingImage;
    [SerializeField] private GameObject loadingText;
    /// <summary>
    /// Runtime copies of the Max settings, reset in Start. isGameStart gates the clock, goal and
    /// damage, while isWin and isLose act as one-shot guards in FixedUpdate.
    /// </summary>
    private float levelTime;
    private int life;
    private int goalValue;
    private bool isGameStart;
    private bool isWin;
    private bool isLose;
    private AsyncOperation asyn;


    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        levelTime = levelTimeMax;
        life = lifeMax;
        goalValue = 0;

        // The custom format "#" rounds to whole seconds and prints nothing for a value that rounds
        // to 0. For example, 12.6 shows 13.
        levelTimeText.text = levelTime.ToString("#");
        goalValueText.text = goalValue + "/" + goalValueMax;

        isGameStart = false;
        isWin = false;
        isLose = false;
    }

    void FixedUpdate()
    {
        if (isGameStart && levelTime > 0)
        {
            // Counts down by the fixed step. With Unity's default 0.02 second step, a 60 second
            // limit takes 3000 steps.
            levelTime -= Time.fixedDeltaTime;
            levelTimeText.text = levelTime.ToString("#");
        }

        // Once time reaches 0, this branch runs a single time, guarded by isWin, and starts Lose.
        // The text then shows a plain 0 instead of the "#" format.
        if (levelTime <= 0 && isWin == false)
        {
            isWin = true;
            isGameStart = false;
            levelTime = 0;
            levelTimeText.text = levelTime.ToString();

            StartCoroutine(Lose());
        }

        // Lives reaching 0 starts Lose once, guarded by isLose.
        if(life <= 0 && isLose == false)
        {
            isLose = true;
            isGameStart = false;

            StartCoroutine(Lose());
        }
    }

    private void AddGoalValue()
    {
        if(goalValue < goalValueMax && isGameStart)
        {
            goalValue += 1;
            goalValueText.text = goalValue + "/" + goalValueMax;
        }

        // This is checked after the increment, so the call that fills the goal also stops the game
        // and starts Win. Once isGameStart is false, no further goal counts.
        if (goalValue == goalValueMax && isGameStart)
        {
            isGameStart = false;

            StartCoroutine(Win());
        }
    }

    private void AttackByEnemy()
    {
        if (life > 0 && isGameStart)
        {
            life -= 1;
        }

        // The HUD handles lives 0 to 3 with three icons, and other values leave the icons
        // unchanged. Example: from 3, one hit gives 2 and hides the third icon.
        if(life == 3)
        {
            lifeSprite[0].SetActive(true);
            lifeSprite[1].SetActive(true);
            lifeSprite[2].SetActive(true);
        }

        if(life == 2)
        {
            lifeSprite[0].SetActive(true);
            lifeSprite[1].SetActive(true);
            lifeSprite[2].SetActive(false);
        }

        if(life == 1)
        {
            lifeSprite[0].SetActive(true);
            lifeSprite[1].SetActive(false);
            lifeSprite[2].SetActive(false);
        }

        if(life == 0)
        {
            lifeSprite[0].SetActive(false);
            lifeSprite[1].SetActive(false);
            lifeSprite[2].SetActive(false);
        }
    }

    IEnumerator Win() //winpanel come out, save level
    {
        spawners[0].SendMessage("StopSpawn");

        // Progress only advances when this level is the next uncleared one, so replaying an
        // earlier level never lowers it. Example: with 1 cleared, winning level 2 saves 2, while
        // winning level 1 again leaves 1.
        if (gameLvNum == 1 && MyGameManager.instance.gameLvFinishedNumber == 0)
        {
            MyGameManager.instance.gameLvFinishedNumber = 1;
            PlayerPrefs.SetInt("gameLvFinishedNumber", 1);
        }

        if (gameLvNum == 2 && MyGameManager.instance.gameLvFinishedNumber == 1)
        {
            MyGameManager.instance.gameLvFinishedNumber = 2;
            PlayerPrefs.SetInt("gameLvFinishedNumber", 2);
        }

        if (gameLvNum == 3 && MyGameManager.instance.gameLvFinishedNumber == 2)
        {
            MyGameManager.instance.gameLvFinishedNumber = 3;
            PlayerPrefs.SetInt("gameLvFinishedNumber", 3);
        }

        yield return new WaitForSeconds(0.2f);
        winPanel.SetActive(true);
    }

    IEnumerator Lose() //losepanel come out
    {
        spawners[0].SendMessage("StopSpawn");
        yield return new WaitForSeconds(0.2f);
        losePanel.SetActive(true);
    }

    public void GameStart() //ใส่กับปุ่มเริ่มเกม หน้าจอเริ่ม
    {
        isGameStart = true;
        startPanel.SetActive(false);
        spawners[0].SendMessage("TimeToSpawn");
    }

    public void GameReStart() //ใส่กับปุ่มเริ่มใหม่ หน้าจอแพ้ หน้าจอผ่าน
    {
        if (asyn != null)
        {
            return;
        }

        loadingImage.SetActive(true);
        loadingText.SetActive(true);

        asyn = SceneManager.LoadSceneAsync(thisSceneName);
        asyn.allowSceneActivation = false;
        Invoke("LoadSceneNow", 1.5f);
    }

    public void BackToMenuTopButton()  //ใส่กับปุ่มบนซ้าย
    {
        if (asyn != null)
        {
            return;
        }

        // The top button can be pressed mid-level, so the clock and spawning are stopped here
        // before the load starts.
        isGameStart = false;
        spawners[0].SendMessage("StopSpawn");

        loadingImage.SetActive(true);
        loadingText.SetActive(true);

        asyn = SceneManager.LoadSceneAsync(menuSceneName);
        asyn.allowSceneActivation = false;
        Invoke("LoadSceneNow", 1.5f);
    }

    public void BackToMenu() //ใส่กับปุ่มกลับหน้าหลัก หน้าจอแพ้ หน้าจอผ่าน
    {
        if (asyn != null)
        {
            return;
        }

        loadingImage.SetActive(true);
        loadingText.SetActive(true);
        asyn = SceneManager.LoadSceneAsync(menuSceneName);
        asyn.allowSceneActivation = false;
        Invoke("LoadSceneNow", 1.5f);
    }

    public void Next() //ใส่กับปุ่มต่อไป หน้าจอผ่าน หน้าจอแพ้(กรณีอยากผ่านด่านในมือถือ)
    {
        if (asyn != null)
        {
            return;
        }

        loadingImage.SetActive(true);
        loadingText.SetActive(true);
        asyn = SceneManager.LoadSceneAsync(nextSceneName);
        asyn.allowSceneActivation = false;
        Invoke("LoadSceneNow", 1.5f);
    }

    /// <summary>
    /// Shared by every load above; only the first press loads, since a held load blocks any later one.
    /// </summary>
    void LoadSceneNow()
    {
        asyn.allowSceneActivation = true;
    }
}
