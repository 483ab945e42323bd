/// <summary>
/// Content of a grid cell; unselected is 0, so a new array of these starts empty.
/// </summary>
public enum CellStateEnum
{
    CELL_STATE_UNSELECTED = 0,
    CELL_STATE_X,
    CELL_STATE_O
};
