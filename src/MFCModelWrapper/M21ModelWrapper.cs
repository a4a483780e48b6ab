/*
 * Copies grid-model settings between the grid containers and a keyword document, and on loading
 * also reads the bathymetry grid file itself. Saving stores the grid file paths, the ratio and the
 * boundaries as number lines. Loading reads them back before filling the grid definition and
 * bathymetry from the finest grid file the document names.
 */
using KeywordFiles;
using LANNOLOR.Flooding.DataModule;
using LANNOLOR.Flooding.Interface;
using System.IO;
using System.Linq;

namespace LANNOLOR.Flooding.MFCModelWrapper
{
    public class M21ModelWrapper : ModelFileWrapper, IM21ModelExporter
    {
        public bool IsFST
        {
            // Only the exact text "True", which is what bool.ToString writes for true, counts; a
            // missing fst line reads as false.
            get { return Document.Get("fst") == bool.TrueString; }
            set { Document.Set("fst", value.ToString()); }
        }

        /// <summary>
        /// Takes the grid file and the boundaries, and only with useFineGrid the fine grid file and
        /// the ratio.
        /// </summary>
        public void SetM21ModelData(M21Container m21Container, GridDefinition gridDefinition, bool useFineGrid)
        {
            Document.Set("grid_file", m21Container.GridFilePath);
            Document.Set("fine_grid_file", useFineGrid ? m21Container.FineGridFilePath : null);
            // Without a fine grid the ratio is stored as 1, so loading sets
            // CoarseFineCellSpacingRatio to 1 whatever the definition held.
            Document.SetNumbers("ratio", new[] { new double[] { useFineGrid ? gridDefinition.CoarseFineCellSpacingRatio : 1 } });
            // Each boundary becomes one line with the code first and the locations after: Code 1
            // at cells 0 and 5 becomes "1 0 5".
            Document.SetNumbers("boundary", m21Container.Boundaries.Select(b => new[] { b.Code }.Concat(b.Locations).Select(v => (double)v)));
        }

        /// <summary>
        /// Fills the grid container from the fine grid file where there is one, else from the grid
        /// file.
        /// </summary>
        public void GetM21ModelData(M21Container m21Container, GridContainer gridContainer)
        {
            m21Container.GridFilePath = Document.Get("grid_file");
            m21Container.FineGridFilePath = Document.Get("fine_grid_file");
            m21Container.Boundaries.Clear();
            m21Container.Boundaries.AddRange(Document.GetNumbers("boundary")
                .Select(b => new Boundary { Code = (int)b[0], Locations = b.Skip(1).Select(v => (int)v).ToList() }));

            var gridDefinition = gridContainer.GridDefinition;
            gridDefinition.CoarseFineCellSpacingRatio = (int)Document.GetNumbers("ratio")[0][0];
            // BathymetryValues holds the finest grid, so the coarse file is read only when no fine
            // file name is stored.
            var gridFilePath = string.IsNullOrEmpty(m21Container.FineGridFilePath) ? m21Container.GridFilePath : m21Container.FineGridFilePath;
            // A missing grid file leaves the bathymetry and origin as they were, while the paths,
            // boundaries and ratio have already been set by this point.
            if (!File.Exists(gridFilePath))
                return;

            var gridFile = new KeywordFile();
            gridFile.Load(gridFilePath);
            var grid = gridFile.GetNumbers("grid")[0];
            gridDefinition.X0 = grid[0];
            gridDefinition.Y0 = grid[1];
            gridDefinition.CellSize = grid[2];
            var rows = gridFile.GetNumbers("row");
            var values = new float[rows.Count, rows[0].Length];
            for (var row = 0; row < rows.Count; row++)
            {
                for (var column = 0; column < rows[0].Length; column++)
                {
                    values[row, column] = (float)rows[row][column];
                }
            }
            gridContainer.GridTopoData.BathymetryValues = values;
        }
    }
}
