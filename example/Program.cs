// Saves a small flood model of the given Domain2DType for a project, loads it back and prints it.
// Usage: dotnet run --project example -- <project file path> <Domain2DType 0 to 4>
using LANNOLOR.Flooding.DataModule;
using LANNOLOR.Flooding.Manager;
using System;
using System.IO;
using System.Linq;

var manager = new FloodingManager { ProjectFilePath = args[0] };
var data = new FloodingDataContainer { Domain2DType = int.Parse(args[1]) };
data.GridContainer.GridDefinition.CellSize = 5;
data.GridContainer.GridDefinition.CoarseFineCellSpacingRatio = 2;
data.GridContainer.GridTopoData.BathymetryValues = new float[,] { { 1, 2, 3, 4 }, { 5, 6, 7, 8 }, { 9, 10, 11, 12 }, { 13, 14, 15, 16 } };
data.M21Container.Boundaries.Add(new Boundary { Code = 1, Locations = { 0 } });
data.MdfContainer.MapProj = "UTM-32";
data.MdfContainer.MeshTopoData.Nodes = new[] { (0, 0), (10, 0), (10, 10), (0, 10) }.Select(p => new MeshNode { X = p.Item1, Y = p.Item2, Z = -1 }).ToList();
data.MdfContainer.MeshTopoData.Triangles = new[] { new[] { 0, 1, 2 }, new[] { 0, 2, 3 } }.ToList();
data.M21FMContainer.Boundaries.Add(new Boundary { Code = 2, Locations = { 0, 1 } });
manager.SaveFloodingData(data);

var loaded = manager.LoadFloodingData();
if (loaded == null)
{
    Console.WriteLine("There is no project to load.");
    return;
}

// The files are named FloodingFolder + name, so they stand in the folder that holds that path.
foreach (var file in Directory.GetFiles(Path.GetDirectoryName(manager.FloodingFolder)).Where(f => f.StartsWith(manager.FloodingFolder)).Order())
    Console.WriteLine("file: " + file);
Console.WriteLine("type: " + loaded.Domain2DType);
var bathy = loaded.GridContainer.GridTopoData.BathymetryValues;
for (var row = 0; bathy != null && row < bathy.GetLength(0); row++)
    Console.WriteLine("grid row: " + string.Join(" ", Enumerable.Range(0, bathy.GetLength(1)).Select(column => bathy[row, column])));
foreach (var node in loaded.MdfContainer.MeshTopoData.Nodes)
    Console.WriteLine($"node: {node.X} {node.Y} {node.Z} code {node.Code}");
foreach (var boundary in loaded.M21Container.Boundaries.Concat(loaded.M21FMContainer.Boundaries))
    Console.WriteLine($"boundary: code {boundary.Code} at {string.Join(" ", boundary.Locations)}");
