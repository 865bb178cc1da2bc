/*
 * Holds fixed level layouts as square grids, listed row by row with one int per cell. MapHelper
 * treats each value as a step number: 0 is the start cell, the cell count minus one is the end,
 * and the path runs through up, down, left and right neighbours whose values differ by one.
 * MapsNew is the only layout for level 0, and the three lists give the random choices for levels 1
 * to 3.
 */
namespace GamePrimary20_2 {
    using System.Collections.Generic;
    using UnityEngine;
    using Spine;
    using Spine.Unity;

    public static class Map {

        /// <summary>
        /// Read as a 4×4 grid, this runs from 0 at the bottom-left (array index 12) right to 3, up
        /// to 4 at index 11, left to 7, and on in rows until 15 at the top-left (index 0).
        /// </summary>
        public static int[] MapsNew = {
            15,14,13,12,
            8,9,10,11,
            7,6,5,4,
            0,1,2,3
        };

        /// <summary>
        /// Each array needs side × side entries, including a 0 and a side × side − 1, because
        /// MapHelper reads one value per cell and starts its walk from the 0.
        /// </summary>
        public static List<int[]> Maps4_4 = new List<int[]>() {
            new int[]{
                14, 13, 12, 11,
                15, 8, 9, 10,
                6, 7, 0, 1,
                5, 4, 3, 2,
            },
            new int[]{
                9, 8, 7, 6,
                10, 3, 4, 5,
                11, 2, 1, 0,
                12, 13, 14, 15,
            },
            new int[]{
                15, 14, 13, 12,
                4, 5, 6, 11,
                3, 2, 7, 10,
                0, 1, 8, 9,
            },
            new int[]{
                15, 0, 3, 4,
                14, 1, 2, 5,
                13, 10, 9, 6,
                12, 11, 8, 7,
            },
        };
        
        /// <summary>
        /// The side is 5, so each array has 25 entries and 24 marks the end cell.
        /// </summary>
        public static List<int[]> Maps5_5 = new List<int[]>() {
            new int[]{
                16, 15, 14, 13, 12,
                17, 8, 9, 10, 11,
                18, 7, 0, 1, 2,
                19, 6, 5, 4, 3,
                20, 21, 22, 23, 24,
            },
            new int[]{
                0, 3, 4, 21, 20,
                1, 2, 5, 22, 19,
                10, 9, 6, 23, 18,
                11, 8, 7, 24, 17,
                12, 13, 14, 15, 16,
            },
            new int[]{
                20, 19, 18, 17, 16,
                21, 6, 5, 0, 15,
                22, 7, 4, 1, 14,
                23, 8, 3, 2, 13,
                24, 9, 10, 11, 12,
            },
            new int[]{
                22, 23, 24, 13, 12,
                21, 18, 17, 14, 11,
                20, 19, 16, 15, 10,
                3, 4, 5, 6, 9,
                2, 1, 0, 7, 8,
            },
        };

        /// <summary>
        /// The side is 6, so each array has 36 entries and 35 marks the end cell.
        /// </summary>
        public static List<int[]> Maps6_6 = new List<int[]>()
        {
            new int[]{
                0, 5, 6, 11, 12, 13,
                1, 4, 7, 10, 15, 14,
                2, 3, 8, 9, 16, 17,
                35, 30, 29, 24, 23, 18,
                34, 31, 28, 25, 22, 19,
                33, 32, 27, 26, 21, 20,
            },
            new int[]{
                16, 15, 12, 11, 2, 1,
                17, 14, 13, 10, 3, 0,
                18, 19, 20, 9, 4, 5,
                23, 22, 21, 8, 7, 6,
                24, 27, 28, 31, 32, 35,
                25, 26, 29, 30, 33, 34,
            },
            new int[]{
                35, 32, 31, 30, 29, 28,
                34, 33, 24, 25, 26, 27,
                21, 22, 23, 0, 1, 2,
                20, 19, 18, 5, 4, 3,
                15, 16, 17, 6, 7, 8,
                14, 13, 12, 11, 10, 9,
            },
        };

    }
}
