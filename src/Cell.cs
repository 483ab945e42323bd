/*
 * Holds one grid slot: its state, its X/O sprite and its button. A click raises OnClicked, which
 * Board handles; Board then sets CellState and calls UpdateLabel and SetButtonStatus.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Cell : MonoBehaviour
{
    public Text mLabel;
    public Sprite mXRes;
    public Sprite mORes;
    public Button mButton;
    public Board mBoard;
    public event OnClickedEventHandler OnClicked;
    public delegate void OnClickedEventHandler(Cell cell);

    public CellStateEnum CellState
    {
        get;
        set;
    }

    public void CellClicked()
    {
        // Raises the event for subscribers such as Board.OnCellClicked.
        OnClicked(this);
    }

    /// <summary>
    /// Returns the cell to empty and clickable, and hides its sprite.
    /// </summary>
    public void Reset()
    {
        CellState = CellStateEnum.CELL_STATE_UNSELECTED;
        SetButtonStatus(true);
        UpdateLabel();
    }

    public void UpdateLabel()
    {
        switch (CellState)
        {
            case CellStateEnum.CELL_STATE_O:
                GetComponent<Image>().sprite = mORes;
                GetComponent<Image>().color = Color.white;
                break;
            case CellStateEnum.CELL_STATE_X:
                GetComponent<Image>().sprite = mXRes;
                GetComponent<Image>().color= Color.white;
                
                break;
            default:
                GetComponent<Image>().sprite = null;
                // A clear colour makes the empty cell's image invisible.
                GetComponent<Image>().color = Color.clear;
                break;
        }
    }

    public void SetButtonStatus(bool bStatus)
    {
        // Only the Button component is toggled; the cell image stays visible.
        mButton.enabled = bStatus;
    }
}
