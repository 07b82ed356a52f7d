using System;
using System.IO;
using Xunit;

namespace sudoku.Tests
{
    // One class, so the tests that swap Console.Out never run side by side.
    public class SudokuTests
    {
        const string Solution = "534678912672195348198342567859761423426853791713924856961537284287419635345286179";
        const string Couple = "000056789000000000004000000300100000030200000000000000000000000000000000000000000";
        const string Empty = "000000000000000000000000000000000000000000000000000000000000000000000000000000000";

        /// <summary>
        /// Builds a grid from an 81-character digit string through Program.Changer, the same parser
        /// the program uses, so each test starts from text and not from a hand-built array.
        /// </summary>
        static Sudoku Grid(string digits) => new Sudoku(Program.Changer(digits));

        static string Digits(Sudoku s)
        {
            // Reads the grid back row by row into an 81-digit string, with empty cells showing as
            // 0, so a grid can be compared in whole against the strings above.
            string digits = "";
            for (int i = 0; i < 9; i++)
                for (int j = 0; j < 9; j++)
                    digits += s[i, j].Value;
            return digits;
        }

        [Fact]
        public void MainPrintsTheBuiltInPuzzleSolved()
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            // Main writes to Console.Out, so output is captured here and the old writer is put
            // back in finally even if Main throws.
            Console.SetOut(output);
            try { Program.Main(new string[0]); }
            finally { Console.SetOut(console); }
            // Each solved row prints as nine digits, each after a space, so only the first and
            // last rows are checked.
            string[] rows = output.ToString().Split(Environment.NewLine);
            Assert.Equal(" 7 6 2 9 3 5 4 1 8", rows[0]);
            Assert.Equal(" 4 9 7 1 2 3 6 8 5", rows[8]);
        }

        [Fact]
        public void ChangerReadsRowByRowAndBadInputIsRefused()
        {
            // Blanking index 0 shows the order: index 1 lands at (0, 1) and index 9 at (1, 0);
            // nonzero digits become givens with basis set.
            Sudoku s = Grid("0" + Solution.Substring(1));
            Assert.Equal(3, s[0, 1].Value);
            Assert.Equal(6, s[1, 0].Value);
            Assert.Equal(9, s[8, 8].Value);
            Assert.True(s[0, 1].basis);
            Assert.False(s[0, 0].basis);
            // A 9×8 array and a non-digit character are both refused with
            // ArgumentOutOfRangeException, and writing to a given throws ArgumentException.
            Assert.Throws<ArgumentOutOfRangeException>(() => new Sudoku(new int[9, 8]));
            Assert.Throws<ArgumentOutOfRangeException>(() => Grid("x" + Solution.Substring(1)));
            Assert.Throws<ArgumentException>(() => s[0, 1].Value = 4);
        }

        [Fact]
        public void PlayerMoveReturnsItsCodeAndClearKeepsGivens()
        {
            Sudoku s = Grid(Couple);
            // The expected codes are the ones Try returns for a row out of range, a digit out of
            // range, a given cell, a blocked digit and a legal placement; Clear then removes only
            // the player's move.
            Assert.Equal(2, s.Try(9, 0, 1));
            Assert.Equal(3, s.Try(0, 0, 10));
            Assert.Equal(4, s.Try(0, 4, 5));
            Assert.Equal(5, s.Try(0, 0, 9));
            Assert.Equal(1, s.Try(0, 0, 1));
            Assert.Equal(5, s.Try(0, 0, 2));
            s.Clear();
            Assert.Equal(Couple, Digits(s));
        }

        [Fact]
        public void ChecksFindRepeatsCandidatesAndBounds()
        {
            Assert.False(Grid(Solution).Collision());
            // The three grids repeat a 1 in one row (indices 0 and 8), one column ((0,0) and
            // (1,0)) and one box ((0,0) and (1,1)).
            Assert.True(Grid("100000001" + Empty.Substring(9)).Collision());
            Assert.True(Grid("100000000100000000" + Empty.Substring(18)).Collision());
            Assert.True(Grid("100000000010000000" + Empty.Substring(18)).Collision());
            Assert.False(Grid("3" + Solution.Substring(1)).Solved());
            Sudoku s = Grid(Couple);
            // In Couple, (0, 2) loses 4 to its box and 5 to 9 to its row, leaving 1, 2, 3; (5, 2)
            // loses 4 to column 2 and 3 to its box.
            Assert.Equal(new[] { 1, 2, 3 }, s.PossibleValues(0, 2));
            Assert.Equal(new[] { 1, 2, 5, 6, 7, 8, 9 }, s.PossibleValues(5, 2));
            Assert.Null(s.PossibleValues(0, 4));
            Assert.Throws<ArgumentOutOfRangeException>(() => s.PossibleValues(9, 0));
            Assert.Throws<ArgumentOutOfRangeException>(() => s.PossibleValues(0, 9));
        }

        [Fact]
        public void EachRulePlacesOneDigitOrReturnsNull()
        {
            // Index 40 is (4, 4), the only blank, so Try and Definitely both fill it with
            // Solution's 5.
            Sudoku s = Grid(Solution.Substring(0, 40) + "0" + Solution.Substring(41));
            Assert.Equal(new[] { 4, 4 }, s.Try());
            Assert.True(s.Solved());
            s = Grid(Solution.Substring(0, 40) + "0" + Solution.Substring(41));
            Assert.Equal(new[] { 4, 4 }, s.Definitely());
            Assert.Equal(5, s[4, 4].Value);
            s = Grid(Couple);
            // In row 0 of Couple, 4 is barred from (0, 0) to (0, 2) by the 4 at (2, 2), so only
            // (0, 3) can take it.
            Assert.Equal(new[] { 0, 3 }, s.ExclusionRow());
            Assert.Equal(4, s[0, 3].Value);
            // Couple turned on its side.
            s = Grid("000300000000030000004000000000120000500000000600000000700000000800000000900000000");
            Assert.Equal(new[] { 3, 0 }, s.ExclusionColumn());
            Assert.Equal(4, s[3, 0].Value);
            // 1 is barred from rows 1, 2 and columns 1, 2, so in the first box it goes to (0, 0).
            s = Grid("000000000000010000000000010010000000000000000000000000001000000000000000000000000");
            Assert.Equal(new[] { 0, 0 }, s.ExclusionSector());
            Assert.Equal(1, s[0, 0].Value);
            // With no givens no rule can place a digit, and each returns null without changing the
            // grid.
            s = Grid(Empty);
            Assert.Null(s.Definitely());
            Assert.Null(s.ExclusionRow());
            Assert.Null(s.ExclusionColumn());
            Assert.Null(s.ExclusionSector());
            Assert.Null(s.NakedCouple());
            Assert.Null(s.Try());
            Assert.Equal(Empty, Digits(s));
        }

        [Fact]
        public void NakedCoupleLeavesTheThirdDigit()
        {
            Sudoku s = Grid(Couple);
            // (0, 0) and (0, 1) can hold only 1 and 2, so (0, 2), left with 1, 2, 3, must take 3.
            Assert.Equal(new[] { 0, 2 }, s.NakedCouple());
            Assert.Equal("003056789" + Couple.Substring(9), Digits(s));
            Assert.Null(Grid(Solution).NakedCouple());
        }

        [Fact]
        public void SolveGuessesBacktracksAndStops()
        {
            string puzzle = "800000000003600000070090200050007000000045700000100030001000068008500010090000400";
            Sudoku s = Grid(puzzle);
            s.Solve();
            Assert.True(s.Solved());
            for (int k = 0; k < 81; k++)
                if (puzzle[k] != '0')
                    Assert.Equal(puzzle[k] - '0', s[k / 9, k % 9].Value);
            // A grid that already has a collision is left exactly as given.
            string colliding = "110000000" + Empty.Substring(9);
            s = Grid(colliding);
            s.Solve();
            Assert.Equal(colliding, Digits(s));
            // (0, 8) can only take 9, but column 8 already has 9 at (1, 8), so the search ends
            // with the grid not solved.
            s = Grid("123456780000000009" + Empty.Substring(18));
            s.Solve();
            Assert.False(s.Solved());
        }

        [Fact]
        public void StepByStepSolutionEndsSolved()
        {
            TextWriter console = Console.Out;
            Console.SetOut(new StringWriter());
            // Blanks the first and last cells, and the printed steps are thrown away.
            Sudoku s = Grid("0" + Solution.Substring(1, 79) + "0");
            try { s.StepByStepSolution(); }
            finally { Console.SetOut(console); }
            Assert.Equal(Solution, Digits(s));
        }
    }
}
