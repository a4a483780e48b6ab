using System.Linq;

namespace LANNOLOR.Flooding.DataModule
{
    public class GridTopoData
    {
        /// <summary>
        /// The bathymetry by [row, column].
        /// </summary>
        public float[,] BathymetryValues { get; set; }

        public bool IsEmpty => BathymetryValues == null || BathymetryValues.Length == 0;

        public float BathyMaxValue => BathymetryValues.Cast<float>().Max();

        /// <summary>
        /// Gives a grid ratio times smaller each way, each cell the mean of the ratio x ratio cells
        /// under it.
        /// </summary>
        public float[,] GetCoraseBathymetryValues(int ratio)
        {
            var coarse = new float[BathymetryValues.GetLength(0) / ratio, BathymetryValues.GetLength(1) / ratio];
            for (var row = 0; row < coarse.GetLength(0); row++)
            {
                for (var column = 0; column < coarse.GetLength(1); column++)
                {
                    var sum = 0f;
                    for (var i = 0; i < ratio * ratio; i++)
                    {
                        sum += BathymetryValues[row * ratio + i / ratio, column * ratio + i % ratio];
                    }
                    coarse[row, column] = sum / (ratio * ratio);
                }
            }
            return coarse;
        }
    }
}
