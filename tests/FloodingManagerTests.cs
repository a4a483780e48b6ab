/*
 * Tests the flooding manager end to end in a fresh temporary folder that each test instance
 * creates and Dispose deletes. Each test builds a grid or mesh model, saves it through the manager
 * and loads it back. It then checks both the files written into the flooding folder and the loaded
 * data, including that undo recording is back on afterwards.
 */
using KeywordFiles;
using LANNOLOR.Flooding.DataModule;
using LANNOLOR.Flooding.Manager;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace LANNOLOR.Flooding.Tests
{
    public class FloodingManagerTests : IDisposable
    {
        // The flooding folder's backslashes are part of the file names here, so every file lands
        // in the temporary folder.
        private readonly string _folder = Directory.CreateTempSubdirectory().FullName;
        private readonly FloodingManager _manager = new FloodingManager();

        public FloodingManagerTests()
        {
            // The flooding folder is formed from this path: the directory p followed by
            // "\a_Flooding\", built from the project name a, as the first test expects.
            _manager.ProjectFilePath = Path.Combine(_folder, "p", "a.amp");
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Builds a one-grid model of the given type with cell size 10 and one boundary, Code 1 at
        /// coarse cell 1, which on a 3 x 3 grid is the middle of the top row.
        /// </summary>
        private static FloodingDataContainer Grid(int type, float[,] bathy)
        {
            var data = new FloodingDataContainer { Domain2DType = type };
            data.GridContainer.GridTopoData.BathymetryValues = bathy;
            data.GridContainer.GridDefinition.CellSize = 10;
            data.M21Container.Boundaries.Add(new Boundary { Code = 1, Locations = { 1 } });
            return data;
        }

        /// <summary>
        /// Builds a four-node square: node i has X 0 when i is 0 or 3 and 10 otherwise, Y 0 when i
        /// is below 2, and Z -i, so the nodes run (0,0), (10,0), (10,10), (0,10). Boundary Code 2
        /// holds nodes 0 and 1, and Code 3 holds none and is expected to disappear.
        /// </summary>
        private static FloodingDataContainer Mesh()
        {
            var data = new FloodingDataContainer { Domain2DType = 4 };
            data.MdfContainer.MapProj = "UTM-32";
            data.MdfContainer.MeshTopoData.Nodes = Enumerable.Range(0, 4)
                .Select(i => new MeshNode { X = i % 3 == 0 ? 0 : 10, Y = i < 2 ? 0 : 10, Z = -i }).ToList();
            data.MdfContainer.MeshTopoData.Triangles = new[] { new[] { 0, 1, 2 }, new[] { 0, 2, 3 } }.ToList();
            data.M21FMContainer.Boundaries.Add(new Boundary { Code = 2, Locations = { 0, 1 } });
            data.M21FMContainer.Boundaries.Add(new Boundary { Code = 3 });
            return data;
        }

        [Fact]
        public void EmptyProjectPathLeavesNothingToLoadOrSave()
        {
            // With a path, the folder is the project's directory plus the project name and
            // "_Flooding". Once the path is emptied, saving writes nothing and loading returns
            // null.
            Assert.Equal(Path.Combine(_folder, "p") + "\\a_Flooding\\", _manager.FloodingFolder);

            _manager.ProjectFilePath = "";
            _manager.SaveFloodingData(Grid(1, new float[,] { { 1 } }));

            Assert.Null(_manager.FloodingFolder);
            Assert.Null(_manager.LoadFloodingData());
            Assert.Empty(Directory.GetFileSystemEntries(_folder));
        }

        [Theory]
        [InlineData(1, ".m21", ".m21fst")]
        [InlineData(2, ".m21fst", ".m21")]
        public void OneGridComesBackClosedButAtItsBoundary(int type, string modelExtension, string otherExtension)
        {
            var data = Grid(type, new float[,] { { 1, 2, 3 }, { 4, 5, 6 }, { 7, 8, 9 } });
            data.GridContainer.GridDefinition.X0 = 100;

            _manager.SaveFloodingData(data);
            var loaded = _manager.LoadFloodingData();

            var folder = _manager.FloodingFolder;
            Assert.True(File.Exists(folder + "a" + modelExtension));
            Assert.False(File.Exists(folder + "a" + otherExtension));
            Assert.Contains("mu_file = " + _manager.ProjectFilePath, File.ReadAllLines(folder + "a.couple"));
            Assert.False(_manager.UndoManager.IsUndoRecordDisabled);
            Assert.Equal(type, loaded.Domain2DType);
            Assert.Equal(folder + "a.dfs2", loaded.M21Container.GridFilePath);
            // Every edge cell becomes 9, which is also the grid's largest value, except cell 1
            // (row 0, column 1), which the boundary keeps open, so 2 survives. The inner 5 is not
            // an edge cell and stays.
            Assert.Equal(new float[,] { { 9, 2, 9 }, { 9, 5, 9 }, { 9, 9, 9 } }, loaded.GridContainer.GridTopoData.BathymetryValues);
            Assert.Equal(100, loaded.GridContainer.GridDefinition.X0);
            Assert.Equal(new[] { 1 }, loaded.M21Container.Boundaries.Single().Locations);
        }

        [Fact]
        public void FineGridKeepsItsValuesUnderACoarseGridOfBlockMeans()
        {
            var data = Grid(3, new float[,] { { 1, 2, 3, 4 }, { 5, 6, 7, 8 }, { 9, 10, 11, 12 }, { 13, 14, 15, 16 } });
            data.GridContainer.GridDefinition.CoarseFineCellSpacingRatio = 2;
            data.M21Container.Boundaries[0].Locations[0] = 0;

            _manager.SaveFloodingData(data);
            var loaded = _manager.LoadFloodingData();

            var coarse = new KeywordFile();
            coarse.Load(loaded.M21Container.GridFilePath);
            // The coarse file's cell size is CellSize 10 times ratio 2, which is what
            // CreateM21Bathymetry writes when there is a fine grid.
            Assert.Equal(20, coarse.GetNumbers("grid")[0][2]);
            // Coarse cell (0,0) is the mean of 1, 2, 5 and 6, which is 3.5. The other three coarse
            // cells are closed and hold 16, and so do the fine cells under them.
            Assert.Equal(new[] { new[] { 3.5, 16 }, new double[] { 16, 16 } }, coarse.GetNumbers("row"));
            Assert.Equal(3, loaded.Domain2DType);
            Assert.Equal(_manager.FloodingFolder + "a_Fine.dfs2", loaded.M21Container.FineGridFilePath);
            Assert.Equal(2, loaded.GridContainer.GridDefinition.CoarseFineCellSpacingRatio);
            // CellSize comes back as 10 and not 20 because it is read from the fine file rather
            // than the coarse one.
            Assert.Equal(10, loaded.GridContainer.GridDefinition.CellSize);
            Assert.Equal(new float[,] { { 1, 2, 16, 16 }, { 5, 6, 16, 16 }, { 16, 16, 16, 16 }, { 16, 16, 16, 16 } },
                loaded.GridContainer.GridTopoData.BathymetryValues);
        }

        [Fact]
        public void MeshCarriesBoundaryCodesAndDropsABoundaryWithNoNode()
        {
            _manager.SaveFloodingData(Mesh());
            var loaded = _manager.LoadFloodingData();

            var folder = _manager.FloodingFolder;
            // Node lines hold the 1-based id, X, Y, Z and code. Nodes 1 and 2 carry code 2 from
            // the boundary and the other two carry 0.
            Assert.Equal(new[] { "100079  1000  4  UTM-32", "1 0 0 0 2", "2 10 0 -1 2", "3 10 10 -2 0", "4 0 10 -3 0", "2 3 21", "1 1 2 3", "2 1 3 4" },
                File.ReadAllLines(folder + "a.mesh"));
            Assert.True(File.Exists(folder + "a.couple"));
            Assert.Equal(4, loaded.Domain2DType);
            Assert.Equal("UTM-32", loaded.MdfContainer.MapProj);
            Assert.Equal(new[] { new[] { 0, 1, 2 }, new[] { 0, 2, 3 } }, loaded.MdfContainer.MeshTopoData.Triangles);
            Assert.Equal(folder + "a.mesh", loaded.M21FMContainer.MeshFilePath);
            // Code 3 had no node and is gone. Code 2's locations come from the node codes, so they
            // return as 0 and 1.
            var boundary = Assert.Single(loaded.M21FMContainer.Boundaries);
            Assert.Equal(2, boundary.Code);
            Assert.Equal(new[] { 0, 1 }, boundary.Locations);
        }

        [Fact]
        public void UndoRecordingIsOnAgainAfterALoadOrSaveThatFails()
        {
            // A corrupt a.mdf in the flooding folder makes loading throw, and a grid file path in
            // a folder that does not exist makes saving throw. After each failure, recording must
            // be on again, so every disable must be ended even when the call fails.
            Directory.CreateDirectory(_manager.FloodingFolder);
            File.WriteAllText(_manager.FloodingFolder + "a.mdf", "corrupt");
            var data = Grid(1, new float[,] { { 1 } });
            data.M21Container.GridFilePath = Path.Combine(_folder, "gone", "a.dfs2");

            Assert.ThrowsAny<Exception>(() => _manager.LoadFloodingData());
            Assert.False(_manager.UndoManager.IsUndoRecordDisabled);
            Assert.Throws<DirectoryNotFoundException>(() => _manager.SaveFloodingData(data));
            Assert.False(_manager.UndoManager.IsUndoRecordDisabled);
        }

        [Fact]
        public void SwitchingFromMeshToGridRemovesTheMeshFiles()
        {
            _manager.SaveFloodingData(Mesh());
            var loaded = _manager.LoadFloodingData();
            // Turns the saved mesh model into a one-grid model. The next save must leave no
            // mesh-related file behind, and the new type must survive a reload.
            loaded.Domain2DType = 1;
            loaded.GridContainer.GridTopoData.BathymetryValues = new float[,] { { 1 } };

            _manager.SaveFloodingData(loaded);

            var folder = _manager.FloodingFolder;
            Assert.All(new[] { ".mdf", ".mesh", ".m21fm" }, extension => Assert.False(File.Exists(folder + "a" + extension)));
            Assert.Equal(1, _manager.LoadFloodingData().Domain2DType);
        }
    }
}
