/*
 * Holds one level's grid: its Width, its Height, and a row-major Data array of cell codes, with
 * Length cached from Data.
 */
using UnityEngine;

namespace GamePrimary22_2
{
    public class Map
    {
        public int Height;
        public int Width;
        public int Length;
        public int[] Data;

        public Map(int width, int height, int[] data)
        {
            Height = height;
            Width = width;
            Data = data;
            Length = Data.Length;
        }
    }
}
