/*
 * Drives a treasure-hunt screen made of a main panel, a clue panel, a scan panel and a treasure
 * panel, switching between them by toggling GameObjects from UI button handlers. Collection state
 * and the ticket belonging to each treasure are read from MyGameManager.instance, so that object
 * must exist before any of these buttons is pressed. panelNum records whether the main panel (1)
 * or another panel (2) is showing and gates the two back handlers, while treasureSelectNum carries
 * the clue chosen on the clue panel into ToScanPanel. The ticket handlers animate one ticket at a
 * time until TicketTurnedOff reopens them, and BackToMenu loads the menu scene asynchronously with
 * a delayed activation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Treasure : MonoBehaviour 
{
    //Inspector 參數設置
    [SerializeField]
    private string menuSceneName;

    [SerializeField]
    private GameObject mainPanel;
    [SerializeField]
    private GameObject tipsPanel;
    [SerializeField]
    private GameObject scanPanel;
    [SerializeField]
    private GameObject treasurePanel;

    [SerializeField]
    private GameObject tips01;
    [SerializeField]
    private GameObject tips02;
    [SerializeField]
    private GameObject tips03;
    [SerializeField]
    private GameObject treasureIcon01;
    [SerializeField]
    private GameObject treasureIcon02;
    [SerializeField]
    private GameObject treasureIcon03;

    [SerializeField]
    private GameObject tips;
    [SerializeField]
    private GameObject foundImage;
    [SerializeField]
    private GameObject backImage;
    [SerializeField]
    private GameObject toTreasurePanelButton;

    /// <summary>
    /// Indexed by the ticket numbers read from MyGameManager, so each of those numbers must be
    /// below ticket.Length.
    /// </summary>
    [SerializeField]
    private GameObject[] ticket;
    [SerializeField]
    private GameObject showTicketPoint;
    [SerializeField]
    private GameObject leftTicketPoint;
    [SerializeField]
    private GameObject middleTicketPoint;
    [SerializeField]
    private GameObject rightTicketPoint;
    /// <summary>
    /// Overlay enabled while a ticket flies in, so panel buttons cannot be pressed mid-animation.
    /// </summary>
    [SerializeField]
    private GameObject dontTouchTreasurePanel;

    [SerializeField]
    private GameObject loadingImage;
    [SerializeField]
    private GameObject loadingText;

    //公共參數
    public int treasureSelectNum; //1 = 江南來的土包子   2 = 優格布丁村的濾茶袋   3 = 春色松餡鬆餅

    //私有參數
    private AsyncOperation asyn;

    private int panelNum; //1 = MainPanel   2 = otherPanel
    /// <summary>
    /// Set when a ticket is shown and cleared only by TicketTurnedOff; while it is true every
    /// Ticket button does nothing.
    /// </summary>
    private bool isShowTicket; //true = TicketOn     false = TicketOff

    private void Start()
    {
        //初始化
        panelNum = 1;
        isShowTicket = false;
    }

    //開啟線索頁面
    public void Treasure01Button()
    {
        // Remembered for ToScanPanel, which shows the found layout only for this selected
        // treasure.
        treasureSelectNum = 1;
        mainPanel.SetActive(false);
        //控制線索頁面內容
        tips01.SetActive(true);
        // The other two clues are hidden so only the selected clue shows, even if an earlier
        // selection left one active.
        tips02.SetActive(false);
        tips03.SetActive(false);
        tipsPanel.SetActive(true);
        panelNum = 2;
    }
    public void Treasure02Button()
    {
        treasureSelectNum = 2;
        mainPanel.SetActive(false);
        //控制線索頁面內容
        tips02.SetActive(true);
        tips01.SetActive(false);
        tips03.SetActive(false);
        tipsPanel.SetActive(true);
        panelNum = 2;
    }
    public void Treasure03Button()
    {
        treasureSelectNum = 3;
        mainPanel.SetActive(false);
        //控制線索頁面內容
        tips03.SetActive(true);
        tips01.SetActive(false);
        tips02.SetActive(false);
        tipsPanel.SetActive(true);
        panelNum = 2;
    }

    //顯示出影票
    public void Ticket01Button()
    {
        //已蒐集寶藏 && 不會重複顯示出影票
        if (isShowTicket == false && MyGameManager.instance.isTreasure01 == 1)
        {
            isShowTicket = true;
            //影票顯示期間 暫時Block Panel按鈕  
            dontTouchTreasurePanel.SetActive(true);
            // The 0.8 s delay matches the tween durations below, so the overlay lifts as the
            // ticket reaches the show point; Invoke finds the method by its name, so renaming
            // TurnOffDontTouchTreasurePanel silently stops this.
            Invoke("TurnOffDontTouchTreasurePanel", 0.8f);

            // Chooses which ticket object stands for treasure 1; a value outside the ticket array
            // throws.
            int tempTicketNum = MyGameManager.instance.treasure01TicketNum;
            //設定影票起始位置
            ticket[tempTicketNum].transform.localPosition = leftTicketPoint.transform.localPosition;
            ticket[tempTicketNum].transform.localScale = leftTicketPoint.transform.localScale;
            // Starting from the left slot's position and scale, the ticket then moves and scales
            // to showTicketPoint over 0.8 s.
            ticket[tempTicketNum].SetActive(true);

            //影票移動到顯示點
            ticket[tempTicketNum].transform.DOLocalMove(showTicketPoint.transform.localPosition, 0.8f);
            ticket[tempTicketNum].transform.DOScale(showTicketPoint.transform.localScale, 0.8f);
        }
    }
    public void Ticket02Button()
    {
        if (isShowTicket == false && MyGameManager.instance.isTreasure02 == 1)
        {
            isShowTicket = true;
            //影票顯示期間 暫時Block Panel按鈕  
            dontTouchTreasurePanel.SetActive(true);
            Invoke("TurnOffDontTouchTreasurePanel", 0.8f);

            int tempTicketNum = MyGameManager.instance.treasure02TicketNum;
            //設定影票起始位置
            ticket[tempTicketNum].transform.localPosition = middleTicketPoint.transform.localPosition;
            ticket[tempTicketNum].transform.localScale = middleTicketPoint.transform.localScale;
            // Same flow as Ticket01Button, but for treasure 2 starting from the middle slot.
            ticket[tempTicketNum].SetActive(true);

            //影票移動到顯示點
            ticket[tempTicketNum].transform.DOLocalMove(showTicketPoint.transform.localPosition, 0.8f);
            ticket[tempTicketNum].transform.DOScale(showTicketPoint.transform.localScale, 0.8f);
        }
    }
    public void Ticket03Button()
    {
        if (isShowTicket == false && MyGameManager.instance.isTreasure03 == 1)
        {
            isShowTicket = true;
            //影票顯示期間 暫時Block Panel按鈕  
            dontTouchTreasurePanel.SetActive(true);
            Invoke("TurnOffDontTouchTreasurePanel", 0.8f);

            int tempTicketNum = MyGameManager.instance.treasure03TicketNum;
            //設定影票起始位置
            ticket[tempTicketNum].transform.localPosition = rightTicketPoint.transform.localPosition;
            ticket[tempTicketNum].transform.localScale = rightTicketPoint.transform.localScale;
            // Treasure 3 starts from the right slot.
            ticket[tempTicketNum].SetActive(true);

            //影票移動到顯示點
            ticket[tempTicketNum].transform.DOLocalMove(showTicketPoint.transform.localPosition, 0.8f);
            ticket[tempTicketNum].transform.DOScale(showTicketPoint.transform.localScale, 0.8f);
        }
    }
    private void TurnOffDontTouchTreasurePanel()
    {
        dontTouchTreasurePanel.SetActive(false);
    }
    /// <summary>
    /// Must be called before another ticket can be shown.
    /// </summary>
    public void TicketTurnedOff()
    {
        //讓影票可以變回去 重新再顯示
        isShowTicket = false;
    }

    //回到主選單
    public void BackToMenu()
    {
        // Once a load has started asyn stays set, so repeated presses cannot start a second load.
        if (asyn != null)
        {
            return;
        }

        // Only leaves the scene from the main panel; on any other panel the press is ignored and
        // BackToMainPanel must be used first.
        if (panelNum == 1)
        {
            loadingImage.SetActive(true);
            loadingText.SetActive(true);
            //加載場景
            asyn = SceneManager.LoadSceneAsync(menuSceneName);
            // Holds the loaded scene inactive so the loading image stays up; LoadSceneNow allows
            // activation after 1.5 s, so the loading screen shows for at least that long.
            asyn.allowSceneActivation = false;
            Invoke("LoadSceneNow", 1.5f);
        }
    }
    //回到Treasure主面板
    public void BackToMainPanel()
    {
        // Hides all three secondary panels whichever one is open, so it works from the clue, scan
        // or treasure panel.
        if (panelNum == 2)
        {
            //關閉Tips_Panel
            tipsPanel.SetActive(false);
            //關閉ScanPanel
            scanPanel.SetActive(false);
            //關閉Treasure_Panel
            treasurePanel.SetActive(false);
            //打開Main_Panel
            mainPanel.SetActive(true);
            panelNum = 1;
        }
    }
    //回到Treasure寶藏面板
    public void ToTreasurePanel()
    {
        //關閉Main_Panel
        mainPanel.SetActive(false);
        //關閉ScanPanel
        scanPanel.SetActive(false);
        //開啟Treasure_Panel
        treasurePanel.SetActive(true);
        // Icons of collected treasures are hidden; nothing here re-enables an icon, so a hidden
        // one stays hidden.
        if (MyGameManager.instance.isTreasure01 == 1)
        {
            treasureIcon01.SetActive(false);
        }
        if (MyGameManager.instance.isTreasure02 == 1)
        {
            treasureIcon02.SetActive(false);
        }
        if (MyGameManager.instance.isTreasure03 == 1)
        {
            treasureIcon03.SetActive(false);
        }
        panelNum = 2;
    }
    //跳轉到ScanPanel
    public void ToScanPanel()
    {
        //關閉Tips_Panel
        tipsPanel.SetActive(false);
        //打開ScanPanel
        scanPanel.SetActive(true);
        //控制ScanPanel顯示內容
        tips.SetActive(true);
        // Starts from the not-found layout; the checks below switch to the found layout only when
        // the treasure chosen by a Treasure button is collected, so with treasureSelectNum 0 the
        // not-found layout stays.
        foundImage.SetActive(false);
        backImage.SetActive(true);
        toTreasurePanelButton.SetActive(false);
        //已蒐集
        if (treasureSelectNum == 1 && MyGameManager.instance.isTreasure01 == 1)
        {
            tips.SetActive(false);
            foundImage.SetActive(true);
            backImage.SetActive(false);
            toTreasurePanelButton.SetActive(true);
        }
        if (treasureSelectNum == 2 && MyGameManager.instance.isTreasure02 == 1)
        {
            tips.SetActive(false);
            foundImage.SetActive(true);
            backImage.SetActive(false);
            toTreasurePanelButton.SetActive(true);
        }
        if (treasureSelectNum == 3 && MyGameManager.instance.isTreasure03 == 1)
        {
            tips.SetActive(false);
            foundImage.SetActive(true);
            backImage.SetActive(false);
            toTreasurePanelButton.SetActive(true);
        }
        panelNum = 2;
    }
    private void LoadSceneNow()
    {
        // Relies on BackToMenu having assigned asyn, as it is only scheduled from there.
        asyn.allowSceneActivation = true;
    }
}
