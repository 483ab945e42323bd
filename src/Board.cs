/*
 * Runs a grid game of X and O in a Unity scene. Start creates the ad helper, builds one cell and
 * one highlight image per grid slot, then resets the game. Every mark, whether from a cell's click
 * event or from the Computer, goes through OnCellClicked. That method marks the cell, scans rows,
 * columns and both diagonals for a full line, and then either ends the game or passes the turn.
 * mXturn and bGameIsFinished decide who moves and whether Update lets the CPU play. ResetGame
 * clears the grid and shows an ad after enough finished games.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Board : MonoBehaviour
{
    public int iNbRow;
    public int iNbColumn;
    /// <summary>
    /// Number of finished games between ads; ResetGame compares it with iGameAdCount.
    /// </summary>
    public int iNbGameBeforeAd;

    public GameObject mAd;
    public GameObject mCellPrefab;
    public GameObject mWinner;
    public Image mWinnerBackHighlight;

    public Image mPlayer1TurnImage;
    public Image mPlayer2TurnImage;
    public Text mPlayer1Text;
    public Text mPlayer2Text;
    public Text mWinnerLabel;
    public AudioSource mWinAudioSource;
    public AudioClip mPlayerWinClip;
    public AudioClip mCPUWinClip;
    public AudioClip mDrawClip;

    private Cell[,] CellList;
    private Image[,] WinnerBackImage;
    /// <summary>
    /// True when X (player 1) is to move; O is player 2 or the CPU.
    /// </summary>
    private bool mXturn = true;
    private GameAdvertisement Ad;
    private bool isGameOver = false;
    /// <summary>
    /// 0 when the full line found is X, 1 when it is O; CheckIfWon sets it and OnCellClicked reads
    /// it right after CheckForWinner.
    /// </summary>
    private int iPlayerWonId;
    /// <summary>
    /// Finished games since the last ad; ResetGame sets it back to 0 when it shows one.
    /// </summary>
    private int iGameAdCount = 0;
    private int iGameCount = 0;
    private bool bGameIsFinished = false;

    // CPU
    Computer cpu = new Computer();
    /// <summary>
    /// Marks placed this game. Reaching iNbRow * iNbColumn with no line is a draw, and the Computer
    /// treats 0 as an empty board.
    /// </summary>
    public int mTurnCount
    {
        get;
        set;
    }
    private void Update()
    {
        // Polled every frame. cpu.Play places O at once, and OnCellClicked flips mXturn, so the
        // CPU moves once per turn.
        if (Players.IsPlayer2CPU && !bGameIsFinished && !mXturn)
        {
            cpu.Play(this);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        GameObject lAd = Instantiate(mAd, transform);
        Ad = lAd.GetComponent<GameAdvertisement>();
        // Build must run before ResetGame, because ResetGame walks CellList and the highlight
        // images.
        Build();
        ResetGame(false);
    }

    private void UpdateCurrentPlayerTurn()
    {
        if(mXturn)
        {
            mPlayer1TurnImage.enabled = true;
            mPlayer2TurnImage.enabled = false;
        }
        else
        {
            mPlayer1TurnImage.enabled = false;
            mPlayer2TurnImage.enabled = true;
        }
    }

    private void DeactivateAllCells()
    {
        for (int i = 0; i < iNbRow; i++)
        {
            for (int j = 0; j < iNbColumn; j++)
            {
                CellList[i, j].SetButtonStatus(false);
            }
        }
    }

    private void IncrementGameCounter()
    {
        iGameCount++;
        iGameAdCount++;
    }

    public void OnCellClicked(Cell cell)
    {
        mTurnCount++;

        if (mXturn)
        {
            // X always belongs to player 1 and O to player 2 or the CPU.
            cell.CellState = CellStateEnum.CELL_STATE_X;
        }
        else
        {
            // player O's turn
            cell.CellState = CellStateEnum.CELL_STATE_O;
        }

        cell.UpdateLabel();
        // Disabling the button stops the same cell from being marked twice.
        cell.SetButtonStatus(false);

        // Only the mover can have completed a line, but CheckForWinner scans the whole grid and
        // also lights the winning line.
        isGameOver = CheckForWinner();
        if (isGameOver) // in this case the if player 1 didn't win, it's player 2
        {
            bGameIsFinished = true;
            IncrementGameCounter();
            mWinner.SetActive(true);
            // iPlayerWonId 0 means X, so player 1's name is shown.
            if (iPlayerWonId == 0)
            {
                mWinnerLabel.text = mPlayer1Text.text + Language.LMan.getString("won");
                mWinAudioSource.clip = mPlayerWinClip;
            }
            else
            {
                mWinnerLabel.text = mPlayer2Text.text + Language.LMan.getString("won");
                if(Players.IsPlayer2CPU)
                {
                    mWinAudioSource.clip = mCPUWinClip;
                }
                else
                {
                    mWinAudioSource.clip = mPlayerWinClip;
                }
            }
            mWinAudioSource.Play();
            // Ends input. mXturn is left as it was, so Update will not call the CPU while
            // bGameIsFinished is true.
            DeactivateAllCells();
        }
        else
        {
            // In case it's a draw
            if (mTurnCount >= iNbColumn * iNbRow)
            {
                bGameIsFinished = true;
                mWinner.SetActive(true);
                mWinnerLabel.text = Language.LMan.getString("draw");
                DeactivateAllCells();
                IncrementGameCounter();
                // play draw sound
                mWinAudioSource.clip = mDrawClip;
                mWinAudioSource.Play();
            }
            else // otherwise change player's turn
            {
                mXturn = !mXturn;
            }

            // Also runs on a draw, where mXturn is unchanged, so the indicator stays on the last
            // mover.
            UpdateCurrentPlayerTurn();
        }
    }

    /// <summary>
    /// Empty cells add to neither count, so a line is full only when one counter reaches the line
    /// length.
    /// </summary>
    private void CountXesAndOes(int iRowIdx, int iColumnIdx, ref int iXes, ref int iOes)
    {
        if (CellList[iRowIdx, iColumnIdx].CellState == CellStateEnum.CELL_STATE_X)
        {
            iXes++;
        }
        else if (CellList[iRowIdx, iColumnIdx].CellState == CellStateEnum.CELL_STATE_O)
        {
            iOes++;
        }
    }

    /// <summary>
    /// Example: three Xes in a row on a 3 by 3 board gives iXes == 3, sets id 0 and returns true.
    /// Mixed counts such as 2 and 1 return false.
    /// </summary>
    private bool CheckIfWon(int iXes, int iOes)
    {
        if (iXes == iNbRow)
        {
            iPlayerWonId = 0;
            return true;
        }
        else if (iOes == iNbColumn)
        {
            iPlayerWonId = 1;
            return true;
        }
        return false;
    }

    private void SetHighlightWinnerVisibility(int iRowIdx, int iColumnIdx, bool bVisibility)
    {
        WinnerBackImage[iRowIdx, iColumnIdx].enabled = bVisibility;
    }

    /// <summary>
    /// Scans in a fixed order: rows, columns, main diagonal, anti-diagonal. It stops at the first
    /// full line found, so only that line is highlighted.
    /// </summary>
    private bool CheckForWinner()
    {
        int iCurrentXes = 0, iCurrentOes = 0;
       
        // check horizontals
        for (int i = 0; i < iNbRow; i++)
        {
            for (int j = 0; j < iNbColumn; j++)
            {
                CountXesAndOes(i, j, ref iCurrentXes, ref iCurrentOes); 
            }

            if (CheckIfWon(iCurrentXes, iCurrentOes))
            {
                for (int k = 0; k < iNbColumn; k++)
                {
                    SetHighlightWinnerVisibility(i, k, true);
                }
                return true;
            }
            // The counters are shared across lines, so they must be zeroed before the next row.
            iCurrentXes = 0;
            iCurrentOes = 0;
        }


        // check columns
        for (int j = 0; j < iNbColumn; j++)
        {
            for (int i = 0; i < iNbRow; i++)
            {
                CountXesAndOes(i, j, ref iCurrentXes, ref iCurrentOes);          
            }

            if (CheckIfWon(iCurrentXes, iCurrentOes))
            {
                for (int k = 0; k < iNbRow; k++)
                {
                    SetHighlightWinnerVisibility(k, j, true);
                }
                return true;
            }
            iCurrentXes = 0;
            iCurrentOes = 0;
        }


        // check diag 1
        int idxR = 0;
        int idxC = 0;
        // Walks iNbRow steps from (0,0), moving both indexes each step. This needs iNbColumn to be
        // at least iNbRow.
        while (idxR < iNbRow)
        {
            CountXesAndOes(idxR, idxC, ref iCurrentXes, ref iCurrentOes);
            idxR++;
            idxC++;
        }

        if (CheckIfWon(iCurrentXes, iCurrentOes))
        {
            int i = 0;
            int j = 0;
            while (i < iNbRow)
            {
                SetHighlightWinnerVisibility(i, j, true);
                i++;
                j++;
            }
            return true;
        }

        iCurrentXes = 0;
        iCurrentOes = 0;


        // check diag 2
        idxR = iNbRow - 1;
        idxC = 0;
        while (idxR >= 0)
        {
            CountXesAndOes(idxR, idxC, ref iCurrentXes, ref iCurrentOes);
            idxR--;
            idxC++;
        }

        if (CheckIfWon(iCurrentXes, iCurrentOes))
        {
            int i = iNbRow - 1;
            int j = 0;
            while (i >= 0)
            {
                SetHighlightWinnerVisibility(i, j, true);
                i--; 
                j++;
            }
            return true;
        }

        return false;
    }

    private void Build()
    {
        int i = 0, j = 0;
        CellList = new Cell[iNbRow, iNbColumn];
        WinnerBackImage = new Image[iNbRow, iNbColumn];

        for (i = 0; i < iNbRow; i++)
        {
            for (j = 0; j < iNbColumn; j++)
            {
                Image lWinnerBackImage = Instantiate(mWinnerBackHighlight, transform);
                WinnerBackImage[i, j] = lWinnerBackImage;
                // Each cell is a child of its highlight image, so enabling the image shows a
                // backing behind that cell.
                GameObject lCellObject = Instantiate(mCellPrefab, lWinnerBackImage.transform);
                // Every cell click is routed to OnCellClicked with the clicked cell as argument.
                lCellObject.GetComponent<Cell>().OnClicked += OnCellClicked;
                lCellObject.GetComponent<Cell>().Reset();
                CellList[i, j] = lCellObject.GetComponent<Cell>();


            }
        }
    }

    public void ResetGame(bool bIncrementGameCount)
    {
        int i = 0, j = 0;

        // The integer Random.Range excludes its maximum, so this gives 0 or 1 and either side
        // starts half the time.
        int firstPlayer = Random.Range(0, 2);

        mWinner.SetActive(false);
        mTurnCount = 0;
        mXturn = firstPlayer == 0 ? true : false;
        isGameOver = false;
        UpdateCurrentPlayerTurn();
        bGameIsFinished = false;

        // update player name
        mPlayer1Text.text = PlayerPrefs.GetString("player1");

        if(Players.IsPlayer2CPU)
        {
            mPlayer2Text.text = Language.LMan.getString("cpu");
        }
        else
        {
            mPlayer2Text.text = PlayerPrefs.GetString("player2");
        }

        for (i = 0; i < iNbRow; i++)
        {
            for (j = 0; j < iNbColumn; j++)
            {
                CellList[i, j].Reset();
                SetHighlightWinnerVisibility(i, j, false);
            }
        }

        // Example: with iNbGameBeforeAd at 3, the reset after the third finished game shows an ad
        // and zeroes the counter.
        if(iGameAdCount >= iNbGameBeforeAd)
        {
            iGameAdCount = 0;
            Ad.ShowGameAd();
        }

        // check if cpu's side to play
        if (Players.IsPlayer2CPU && !mXturn)
        {
            cpu.Play(this);
        }
    }

    /// <summary>
    /// Lets the Computer read and play cells. Indexes outside the grid throw from the array.
    /// </summary>
    public Cell GetCellAtPosition(int i, int j)
    {
        return CellList[i, j];
    }
}
