/*
 * Stores a 9x9 grid of cells and fills the empty ones by logic rules, falling back to guessing
 * with backtracking. Every rule is built on PossibleValues, which lists a cell's candidates from
 * its row, column and 3x3 box. Each rule scans row by row, writes at most one digit, and returns
 * its coordinates or null. Try() calls the rules in a fixed order, and Solve repeats it until
 * nothing changes. Solve then repeats Substitution, which writes the smallest candidate and uses
 * Rollback to revise earlier cells when a cell has none. Given cells are skipped by every writer
 * and locked by Cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace sudoku // класс судоку
{
    public class Sudoku
    {
        /// <summary>
        /// Returns the Cell itself, so callers can set Value directly; the lock on given cells in
        /// Cell still applies.
        /// </summary>
        public Cell this[int i, int j]
        {
            get { return field[i, j]; }
        }
        private readonly Cell[,] field;
        /// <summary>
        /// Only the top-left 9x9 part of a larger array is read; each nonzero entry becomes a
        /// locked given cell.
        /// </summary>
        public Sudoku(int[,] array) //конструктор
        {
            if (array.GetLength(0) < 9 || array.GetLength(1) < 9)
            throw new ArgumentOutOfRangeException("Array is too small to create sudoku!");
            field = new Cell[9, 9];
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                field[i, j] = new Cell(array[i, j]);
            }
        }
        public void Print() //вывод судоку на консоль
        {
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    Console.Write(" ");
                    // Given digits print in blue and filled-in ones in red; the colour is reset to
                    // white after the whole grid.
                    if (field[i, j].basis)
                                Console.ForegroundColor = ConsoleColor.Blue;
                    else
                                Console.ForegroundColor = ConsoleColor.Red;
                    Console.Write(field[i, j].Value);
                }
                Console.WriteLine();
            }
             Console.ForegroundColor = ConsoleColor.White;   
        }

        /// <summary>
        /// Resets every non-given cell to 0, leaving only the digits the puzzle was built with.
        /// </summary>
        public void Clear() //очистка судоку
        {
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    if (!field[i, j].basis) field[i, j].Value = 0;
                }
            }

        }

        /// <summary>
        /// Returns true as soon as one row, column or 3x3 box holds a digit twice; empty cells are
        /// skipped.
        /// </summary>
        public bool Collision() //поиск коллизии в судоку
        {
            bool[] x;
            for (int i = 0; i < 9; i++)
            {
                x = new bool[9];
                for (int j = 0; j < 9; j++)
                {
                    if (field[i, j].Value == 0)
                        continue;
                    // Digit d is tracked at index d - 1, so a 5 sets x[4], and a second 5 in the
                    // same unit returns true.
                    if (x[field[i, j].Value - 1] == true)
                        return true;
                    else
                        x[field[i , j].Value - 1] = true;
                }
            }
                for (int i = 0; i < 9; i++)
            {
                x = new bool[9];
                for (int j = 0; j < 9; j++)
                {
                    if (field[j, i].Value == 0)
                        continue;
                    if (x[field[j, i].Value - 1] == true)
                        return true;
                    else
                        x[field[j, i].Value - 1] = true;
                }
            }
            // i and j step by 3 to the top-left corner of each box, for example (3,6), and k and l
            // walk its nine cells.
            for (int i = 0; i < 9; i += 3)
            {
                for (int j = 0; j < 9; j += 3)
                {
                    x = new bool[9];
                    for (int k = 0; k < 3; k++)
                    {
                        for (int l = 0; l < 3; l++)
                        {
                            if (field[k + i, l + j].Value == 0)
                            continue;
                            if (x[field[k + i, l + j].Value - 1] == true)
                            return true;
                            else
                                x[field[k + i, l + j].Value - 1] = true;
                        }
                    }
                }
                
            }

            return false;

        }

        /// <summary>
        /// A grid counts as solved only when no cell is 0 and Collision finds no repeat.
        /// </summary>
        public bool Solved() //определяет решена ли задача
        {
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    if (field[i, j].Value == 0)
                    return false;
                }
            }
            return !Collision();
        }

        /// <summary>
        /// Returns null for a filled cell, so callers must check first. For an empty cell it starts
        /// from 1 to 9 and removes every digit seen in the row, column and box, and the list stays
        /// in ascending order.
        /// </summary>
        public List<int> PossibleValues(int x, int y) //выдает список возможных значений для клетки (используется в некоторых методах)
        {
            if (!(x >= 0 && x <= 8 && y >= 0 && y <= 8))
            throw new ArgumentOutOfRangeException("");
            if (field[x, y].Value != 0)
                return null;
            List<int> values = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
            for (int i = 0; i < 9; i++)
            {
            // Removing 0 from an empty neighbour has no effect, since 0 is never in the list.
            values.Remove(field[x, i].Value);
            values.Remove(field[i, y].Value);
            }
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                values.Remove(field[i + x - x % 3, j + y - y % 3].Value);
            }
             return values;
        }

        public int Try(int x, int y, int value) //принимает координаты клетки и вводимое значение, возвращает различные коды -
        // результат действия функции, пытается вписать данное значение в клетку, возврат значений:
        // 1 - значение добавлено
        // 2 - индексы за пределами вывода
        // 3 - некорректное значение
        // 4 - клетка задана в условии
        // 5 - клетка занята и/или коллизия
        {
            // The checks run in this order, so a filled non-given cell, whose PossibleValues is
            // null, gets code 5, as does a value already present in its row, column or box.
            if (!(x <= 8 && x >= 0 && y <= 8 && y >= 0))
                return 2;
            else if (value < 1 || value > 9)
                return 3;
            else if (field[x, y].basis == true)
                return 4;
            else if (PossibleValues(x, y) == null || !PossibleValues(x, y).Contains(value))
                return 5;
            else
            {
                field[x, y].Value = value;
                return 1;
            }
        }

        
        /// <summary>
        /// Writes to the first empty cell, in row-major order, that has exactly one candidate;
        /// cells with zero candidates are passed over, and null means no cell qualified.
        /// </summary>
        public int[] Definitely()
        // метод определенности-вписывает число в клетку, если для этой клетки возможно только одно значение,
        // индексы вписанного значения возвращает в качестве выходного параметра
        {
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    if (field[i, j].Value != 0)
                        continue;
                    else if (PossibleValues(i, j).Count == 1)
                    {
                        // The grid is unchanged between the two PossibleValues calls, so both
                        // return the same one-item list.
                        field[i, j].Value = PossibleValues(i, j).First();
                        return new int[] { i, j };
                    }
                }
            }
            return null;
        }

        public int[] ExclusionRow() //метод исключения, хорош для начальных заполнений, т.к. по сути ничем не отличается от метода определенности
        // значение добавляется в клетку в том случае, если у клетки есть только одно возможное значение, которое не может быть ни в каких других клетках 
        // данной строки, индексы вписанного значения возвращает в качестве выходного параметра
        {
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    if (field[i, j].Value != 0)
                        continue;
                    // The candidates of every other empty cell in the row are subtracted from this
                    // cell's. For example, candidates {2,5}, where another cell allows 2 but none
                    // allows 5, leave {5}, and 5 is written.
                    List<int> values = PossibleValues(i, j);
                    for (int k = 0; k < 9; k++) 
                    {
                        if (k == j)
                            continue;
                        List<int> tempValues = PossibleValues(i, k); 
                        // Filled cells return null and add nothing, since their digits are already
                        // excluded by PossibleValues.
                        if (tempValues != null)
                        {
                            for (int p = 0; p < tempValues.Count; p++)
                            values.Remove(tempValues[p]);
                        }
                    }
                    if (values.Count == 1)
                    {
                        field[i, j].Value = values.First();
                        return new int[] { i, j };
                    }
                }
            }
            return null;
        }

        public int[] ExclusionColumn() //метод исключения столбца, работает аналогично методу исключения строки  
        {
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    if (field[i, j].Value != 0)
                        continue;
                    List<int> values = PossibleValues(i, j);
                    for (int k = 0; k < 9; k++) 
                    {
                        if (k == i)
                            continue;
                        // Same subtraction as the row rule, but walking column j and skipping the
                        // cell's own row i.
                        List<int> tempValues = PossibleValues(k, j); 
                        if (tempValues != null)
                        {
                            for (int p = 0; p < tempValues.Count; p++)
                            values.Remove(tempValues[p]);
                        }
                    }
                    if (values.Count == 1)
                    {
                        field[i, j].Value = values.First();
                        return new int[] { i, j };
                    }
                }
            }
            
            return null;
        }

        /// <summary>
        /// Same rule inside the 3x3 box: k and p are offsets from the box corner, and the cell's
        /// own offsets (i % 3, j % 3) are skipped.
        /// </summary>
        public int[] ExclusionSector()
        {
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    if (field[i, j].Value != 0)
                        continue;
                    List<int> values = PossibleValues(i, j);
                    for (int k = 0; k < 3; k++) 
                    {
                        for (int p = 0; p < 3; p++)
                        {
                            if (k == i % 3 && p == j % 3)
                                continue;
                            List<int> tempValues = PossibleValues(k + i - i % 3, p + j - j % 3); 
                            if (tempValues != null)
                            {
                                for (int l = 0; l < tempValues.Count; l++)
                                values.Remove(tempValues[l]);
                            }
                        }
                    }
                    if (values.Count == 1)
                    {
                        field[i, j].Value = values.First();
                        return new int[] { i, j };
                    }
                }
            }
            
            return null;
        }
        public int[] NakedCouple()
        {
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    if (field[i, j].Value != 0)
                        continue;
                    List<int> values = PossibleValues(i, j);
                    // u: 0 - row, 1 - column, 2 - box; the digits of a couple (two other cells of the
                    // unit with the same two candidates) are removed from this cell's candidates.
                    for (int u = 0; u < 3; u++)
                    {
                        List<List<int>> couples = new List<List<int>>();
                        for (int k = 0; k < 9; k++)
                        {
                            // For the box, k / 3 and k % 3 turn k = 0..8 into row and column
                            // offsets from the corner, so k = 5 gives offset (1,2).
                            int x = u == 0 ? i : u == 1 ? k : i - i % 3 + k / 3;
                            int y = u == 0 ? k : u == 1 ? j : j - j % 3 + k % 3;
                            if (x == i && y == j)
                                continue;
                            List<int> tempValues = PossibleValues(x, y);
                            if (tempValues != null && tempValues.Count == 2)
                                couples.Add(tempValues);
                        }
                        foreach (List<int> couple in couples)
                        {
                            // SequenceEqual can compare pairs here because candidate lists come
                            // out in ascending order; a count above 1 means at least two other
                            // cells hold that exact pair.
                            if (couples.Count(c => c.SequenceEqual(couple)) > 1)
                                values.RemoveAll(couple.Contains);
                        }
                    }
                    // A single remaining candidate is written, as in the other rules, so one call
                    // fills at most one cell.
                    if (values.Count == 1)
                    {
                        field[i, j].Value = values.First();
                        return new int[] { i, j };
                    }
                }
            }
            return null;
        }
        public int[] Substitution() //помогает решить не все судоку, однако порой вызывается, когда уже ничего нельзя предпринять, берет
        //первое попавшееся возможное значение
        {
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    if (field[i, j].Value != 0)
                        continue;
                    // Only the first empty cell is handled: it gets its smallest candidate, or, if
                    // it has none, Rollback changes an earlier cell instead.
                    List<int> values = PossibleValues(i, j);
                    if (values.Count == 0)
                    {
                        return Rollback();
                    }
                    else
                        field[i, j].Value = values.First();
                    return new int[] { i, j };
                }
            } 
            return null;
        }

        /// <summary>
        /// Walks backward from (8,8) to the last non-given filled cell, clears it and gives it its
        /// next larger candidate. If its digit was already the largest, the cell stays 0 and the
        /// call repeats on the filled cell before it. Null means no such cell remains.
        /// </summary>
        private int[] Rollback()
        {
            for (int i = 8; i >= 0; i--)
            {
                for (int j = 8; j >= 0; j--)
                {
                    if (field[i, j].Value == 0 || field[i, j].basis == true)
                    continue;
                    int x = field[i, j].Value;
                    field[i, j].Value = 0;
                    List<int> values = PossibleValues(i,j);
                    // With candidates {3,6,8}, a cell holding 8 is left empty and the search moves
                    // back, while a cell holding 6 gets 8.
                    if (x == values.Last())
                    return Rollback();
                    field[i, j].Value = values[values.IndexOf(x) + 1];
                    return new int[] {i, j};
                }
            }
             return null;
        }

        public int[] Try()
        //предпринимает попытки разгадать судоку методами определенности и исключения, если не получилось,
        //то вызывается метод Substitution, пытается решить за счет замещения, если не получается, то
        // значит нерешаемо
        {
            int [] s;
            // Cheaper rules run first, and the first one that writes a digit ends the call, so
            // each call fills at most one cell and null means no rule applies.
            s = Definitely();
            if (s != null)
            {
                return s;
            }
            s = ExclusionRow();
            if (s != null)
            {
                return s;
            }
            s = ExclusionColumn();
            if (s != null)
            {
                return s;
            }
            s = ExclusionSector();
            if (s != null)
            {
                return s;
            }
            s = NakedCouple();
            if (s != null)
            return s;

            return null;
        }

        /// <summary>
        /// A grid that already repeats a digit is left untouched. The first loop applies logic
        /// rules until they stall, and the second guesses with Substitution, stopping when the grid
        /// is solved or Substitution returns null.
        /// </summary>
        public void Solve() 
        {
            if (Collision())
                return;
                
            while (!Solved())
            {
                if (Try() != null)
                    continue;
                else
                    break;
            }
            while (!Solved())
            {
                if (Substitution() == null)
                    return;
            }
        }
        /// <summary>
        /// Same two phases as Solve, but before each step the console is cleared, the grid printed
        /// and the thread paused for one second.
        /// </summary>
        public void StepByStepSolution()
        {
            
            if (Collision())
            {
                return;
            }
            while (!Solved())
            {
                 Console.Clear();
                Print();
                Console.WriteLine();
                System.Threading.Thread.Sleep(1000);
               if (Try() != null)
                    continue;
                else
                    break;
            }
            while (!Solved())
            {
                    Console.Clear();
                Print();
                Console.WriteLine();
                System.Threading.Thread.Sleep(1000);
                if (Substitution() == null)
                    return;
            }
        }
    }
}
