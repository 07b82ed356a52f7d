/*
 * Turns an 81-digit string into a 9x9 grid row by row, builds a puzzle from it, solves it and
 * prints the result, with 0 marking empty cells.
 */
using System;

namespace sudoku
{
    public class Program
    {

        public static int[,] Changer(string sudoku) 
        // на вход строка из 81 цифры, на выходе массив чисел 9x9
        {
            int[,] arr = new int[9,9];
            int pointer = 0;
            for (int i = 0; i < 9; i++)
                {
                    for (int j = 0; j < 9; j++)
                    { 
                       // The string is read in row-major order, so character 9 lands in row 1,
                       // column 0.
                       arr[i,j] = (int) Char.GetNumericValue(sudoku[pointer]);
                       pointer++;
                    }    
                }
                return arr;
        }
        public static void Main(string[] args)
        {
            string sudoku6 = "060005408081470000500008729209354000008000100074860000000040390036009007000120605";
            Sudoku s = new Sudoku(Changer(sudoku6));
            s.Solve();
            s.Print();
        }
    }
}
