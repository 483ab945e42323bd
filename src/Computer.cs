/*
 * Chooses and plays the CPU's O move on a 3 by 3 board. Play reads the live Board through
 * GetCellAtPosition. It picks a random cell on the opening move and on about one turn in four.
 * Otherwise it copies the grid into a CPUBoard and runs a full minimax search. MaxVal and MinVal
 * call each other, placing O and X in turn on fresh copies. Finished boards score 1 for an O line,
 * 0 for a draw and -1 for an X line. The chosen cell goes back through Board.OnCellClicked as a
 * click would.
 */
using UnityEngine;

public class Computer
{
    public void Play(Board gameBoard)
    {
        Move lComputerMoove = new Move();

        // No mark has been placed yet, so any of the nine cells is free.
        if (gameBoard.mTurnCount == 0)
        {
            lComputerMoove.i = Random.Range(0, 3);
            lComputerMoove.j = Random.Range(0, 3);
        }
        else
        {
            // Random.Range(0, 4) yields 0 to 3, so this random move happens about a quarter of the
            // time.
            if (Random.Range(0, 4) == 0)
            {
                CellStateEnum cellState = CellStateEnum.CELL_STATE_O;
                // Starts from a non-empty value so the loop runs at least once. It retries random
                // cells until an empty one is hit.
                while (cellState != CellStateEnum.CELL_STATE_UNSELECTED)
                {
                    lComputerMoove.i = Random.Range(0, 3);
                    lComputerMoove.j = Random.Range(0, 3);
                    cellState = gameBoard.GetCellAtPosition(lComputerMoove.i, lComputerMoove.j).CellState;
                }
            }
            else
            {
                 CPUBoard cpuBoard = new CPUBoard();

                 // Copies the live states so the search never touches the scene's cells.
                 CellStateEnum[,] gameBoardCellList = new CellStateEnum[3, 3];
                    for (int i = 0; i < 3; i++)
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            gameBoardCellList[i, j] = gameBoard.GetCellAtPosition(i, j).CellState;
                        }
                    }
                cpuBoard.cellList = gameBoardCellList;
                lComputerMoove = Minimax(cpuBoard);
            }
        }
        gameBoard.OnCellClicked(gameBoard.GetCellAtPosition(lComputerMoove.i, lComputerMoove.j));
    }

    
    /// <summary>
    /// Tries O in each empty cell and keeps the cell whose reply tree scores highest. The strict
    /// comparison keeps the first such cell in row-by-row order. Example: a cell that completes an
    /// O line scores 1 at once.
    /// </summary>
    private Move Minimax(CPUBoard board)
    {
        Move lCellToPlay = new Move();
        lCellToPlay.utility = int.MinValue;

        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (board.GetCellAtPosition(i, j) == CellStateEnum.CELL_STATE_UNSELECTED)
                {
                    CPUBoard subBoardState = CPUBoard.GenerateSimBoard(board, i, j, CellStateEnum.CELL_STATE_O);
                    int minValue = MinVal(subBoardState);
                    if (minValue > lCellToPlay.utility)
                    {
                        lCellToPlay.utility = minValue;
                        lCellToPlay.i = i;
                        lCellToPlay.j = j;
                    }
                }
            }
        }

        return lCellToPlay;
    }

    /// <summary>
    /// Scores a board on which X moves next, assuming X picks the reply worst for O.
    /// </summary>
    private int MinVal(CPUBoard board)
    {
        GameResultForComputer lResult = board.CheckForWinner();
        if (lResult != GameResultForComputer.NotFinished)
        {
            if (lResult == GameResultForComputer.Win)
            {
                return 1;
            }
            else if (lResult == GameResultForComputer.Draw)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }

        // At least one empty cell exists here, because a full board with no line already returned
        // as a draw.
        int lMinUtility = int.MaxValue;

        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (board.cellList[i, j] == CellStateEnum.CELL_STATE_UNSELECTED)
                {
                    CPUBoard subBoardState = CPUBoard.GenerateSimBoard(board, i, j, CellStateEnum.CELL_STATE_X);
                    int maxValue = MaxVal(subBoardState);

                    if (maxValue < lMinUtility)
                    {
                        lMinUtility = maxValue;
                    }
                }
            }
        }

        return lMinUtility;
    }

    /// <summary>
    /// Scores a board on which O moves next, taking the best result over O's moves.
    /// </summary>
    private int MaxVal(CPUBoard board)
    {
        GameResultForComputer lResult = board.CheckForWinner();
        if (lResult != GameResultForComputer.NotFinished)
        {
            if (lResult == GameResultForComputer.Lose)
            {
                return -1;
            }
            else if (lResult == GameResultForComputer.Draw)
            {
                return  0;
            }
            else
            {
                return 1;
            }
        }

        int utility = int.MinValue;
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (board.cellList[i, j] == CellStateEnum.CELL_STATE_UNSELECTED)
                {
                    CPUBoard subBoardState = CPUBoard.GenerateSimBoard(board, i, j, CellStateEnum.CELL_STATE_O);
                    int minValue = MinVal(subBoardState);

                    if (minValue > utility)
                    {
                        utility = minValue;
                    }
                }
            }
        }

        return utility;
    }

    /// <summary>
    /// CPUBoard is a struct holding only an array reference, so a copy would share cells.
    /// GenerateSimBoard therefore builds a new array for each branch.
    /// </summary>
    private struct CPUBoard
    {
        public CellStateEnum[,] cellList;

        public CellStateEnum GetCellAtPosition(int i, int j)
        {
            return cellList[i, j];
        }

        public static CPUBoard GenerateSimBoard(CPUBoard board, int posI, int posJ, CellStateEnum cellState)
        {
            CPUBoard SimBoard = new CPUBoard();
            CellStateEnum[,] newCellList = new CellStateEnum[3, 3];            
            
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    newCellList[i, j] = board.cellList[i, j];
                }
            }
            SimBoard.cellList = newCellList;

            // Places the move on the copy only, leaving the parent board unchanged for sibling
            // branches.
            SimBoard.cellList[posI,  posJ] = cellState;

            return SimBoard;
        }

        /// <summary>
        /// Checks lines first, so a board that is full and also has a line counts as a win or a
        /// loss, not a draw.
        /// </summary>
        public GameResultForComputer CheckForWinner()
        {
            int iXes = 0, iOes = 0;
            GameResultForComputer lResult = GameResultForComputer.NotFinished;

            // verif horizontal
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    CountXesAndOes(i, j, ref iXes, ref iOes);            
                }
                lResult = CheckIfWon(iXes, iOes);
                if (lResult != GameResultForComputer.NotFinished)
                {
                    return lResult;
                }
                iXes = 0;
                iOes = 0;
            }

            // verif vertical
            for (int j = 0; j < 3; j++)
            {
                for (int i = 0; i < 3; i++)
                {
                    CountXesAndOes(i, j, ref iXes, ref iOes);           
                }
                lResult = CheckIfWon(iXes, iOes);
                if (lResult != GameResultForComputer.NotFinished)
                {
                    return lResult;
                }
                iXes = 0;
                iOes = 0;
            }

            // verif diag 1
            int idxR = 0;
            int idxC = 0;
            while (idxR < 3)
            {
                CountXesAndOes(idxR, idxC, ref iXes, ref iOes);
                idxR++;
                idxC++;
            }
            lResult = CheckIfWon(iXes, iOes);
            if (lResult != GameResultForComputer.NotFinished)
            {
                return lResult;
            }
            iXes = 0;
            iOes = 0;


            // verif diag 2
            idxR = 2;
            idxC = 0;
            while (idxR >= 0)
            {
                CountXesAndOes(idxR, idxC, ref iXes, ref iOes);
                idxR--;
                idxC++;
            }
            lResult = CheckIfWon(iXes, iOes);
            if (lResult != GameResultForComputer.NotFinished)
            {
                return lResult;
            }

            // is Draw?
            bool isDraw = true;
            // The loops stop at the first empty cell, which means the game is not finished.
            for (int i = 0; i < 3 && isDraw != false; i++)
            {
                for (int j = 0; j < 3 && isDraw != false; j++)
                {
                    if (cellList[i, j] == CellStateEnum.CELL_STATE_UNSELECTED)
                    {
                        isDraw = false;
                    }
                }
            }
            if (isDraw)
            {
                return GameResultForComputer.Draw;
            }

            return GameResultForComputer.NotFinished;
        }

        private void CountXesAndOes(int iRowIdx, int iColumnIdx, ref int iXes, ref int iOes)
        {
            if (cellList[iRowIdx, iColumnIdx] == CellStateEnum.CELL_STATE_X)
            {
                iXes++;
            }
            else if (cellList[iRowIdx, iColumnIdx] == CellStateEnum.CELL_STATE_O)
            {
                iOes++;
            }
        }

        /// <summary>
        /// Scores from the CPU's side: three Xes is Lose, three Os is Win.
        /// </summary>
        private GameResultForComputer CheckIfWon(int iXes, int iOes)
        {
            if (iXes == 3)
            {
                return GameResultForComputer.Lose;
            }
            else if (iOes == 3)
            {
                return GameResultForComputer.Win;
            }
            return GameResultForComputer.NotFinished;
        }
    }

    private enum GameResultForComputer
    {
        NotFinished = 0,
        Lose,
        Draw,
        Win
    };

    private struct Move
    {
        public int i;
        public int j;
        /// <summary>
        /// Set and compared only inside Minimax.
        /// </summary>
        public int utility;
    }
}
