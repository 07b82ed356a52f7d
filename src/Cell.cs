/*
 * Holds one sudoku cell's digit, where 0 means empty and 1 to 9 means filled, and whether it was
 * given in the puzzle; a given cell refuses any later change.
 */
using System;

namespace sudoku // класс ячеек таблицы судоку 
{
        public class Cell
    {
            private int value;
            public bool basis { get; private set; }
            public int Value
            {
                get { return value; }
                set
                {
                    if (value < 0 || value > 9)
                    throw new ArgumentOutOfRangeException("The cell is assigned an incorrect value!");
                    if (basis)
                    throw new ArgumentException("Attempt to change the basis!");
                    this.value = value;
                }
            }
            public Cell()
            {
                value = 0;
            }
            public Cell(int a)
            {
                // Value is assigned before basis is set, so the setter's guard does not block the
                // given digit; any nonzero value then locks the cell.
                Value = a;
                if (a == 0)
                basis = false;
                else
                basis = true;
            }
    }
}
