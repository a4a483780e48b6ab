using KeywordFiles;
using System.Collections.Generic;
using System.Linq;

namespace LANNOLOR.Flooding.DataModule
{
    public class GridDefinition
    {
        public double X0 { get; set; }
        public double Y0 { get; set; }

        /// <summary>
        /// The cell size of the grid that the bathymetry values hold, the fine one where there is one.
        /// </summary>
        public double CellSize { get; set; }

        public int CoarseFineCellSpacingRatio { get; set; } = 1;

        /// <summary>
        /// Closes the grid but at its boundaries: every edge cell of bathy that no boundary holds
        /// gets the land value, and so do the fine cells under it.
        /// </summary>
        public void SetLandValues(BoundaryContainer boundaries, float[,] bathy, float landValue, float[,] fineBathy)
        {
            int rows = bathy.GetLength(0), columns = bathy.GetLength(1), ratio = CoarseFineCellSpacingRatio;
            var open = new HashSet<int>(boundaries.SelectMany(b => b.Locations));
            for (var row = 0; row < rows; row++)
            {
                for (var column = 0; column < columns; column++)
                {
                    var edge = row == 0 || column == 0 || row == rows - 1 || column == columns - 1;
                    if (!edge || open.Contains(row * columns + column))
                        continue;

                    bathy[row, column] = landValue;
                    for (var i = 0; fineBathy != null && i < ratio * ratio; i++)
                    {
                        fineBathy[row * ratio + i / ratio, column * ratio + i % ratio] = landValue;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the grid file, and with a fine grid the fine grid file too. The coarse cells are
        /// then CellSize x ratio wide.
        /// </summary>
        public void CreateM21Bathymetry(string gridFilePath, float[,] bathy, string fineGridFilePath, float[,] fineBathy)
        {
            if (fineBathy == null)
            {
                WriteGrid(gridFilePath, bathy, CellSize);
                return;
            }
            WriteGrid(gridFilePath, bathy, CellSize * CoarseFineCellSpacingRatio);
            WriteGrid(fineGridFilePath, fineBathy, CellSize);
        }

        private void WriteGrid(string filePath, float[,] values, double cellSize)
        {
            var file = new KeywordFile();
            file.SetNumbers("grid", new[] { new[] { X0, Y0, cellSize } });
            file.SetNumbers("row", Enumerable.Range(0, values.GetLength(0))
                .Select(row => Enumerable.Range(0, values.GetLength(1)).Select(column => (double)values[row, column])));
            file.Save(filePath);
        }
    }
}
