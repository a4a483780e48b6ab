/*
 * Keeps a triangle mesh as a list of nodes, each with X, Y, Z and a code, and a list of triangles
 * that index into those nodes. It also writes the mesh out as a text file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LANNOLOR.Flooding.DataModule
{
    public class MeshNode
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public int Code { get; set; }
    }

    public class MeshTopoData
    {
        public List<MeshNode> Nodes { get; set; } = new List<MeshNode>();

        /// <summary>
        /// Each triangle holds three node indices.
        /// </summary>
        public List<int[]> Triangles { get; set; } = new List<int[]>();

        public bool IsEmpty => Nodes.Count == 0;

        /// <summary>
        /// Writes the mesh as text, with node and element ids counted from firstId.
        /// </summary>
        public void ExportToMesh(string filePath, string mapProj, int firstId)
        {
            var lines = new List<string> { FormattableString.Invariant($"100079  1000  {Nodes.Count}  {mapProj}") };
            lines.AddRange(Nodes.Select((n, i) => FormattableString.Invariant($"{i + firstId} {n.X} {n.Y} {n.Z} {n.Code}")));
            lines.Add($"{Triangles.Count} 3 21");
            // Each element line is the triangle's position followed by its three node indices, all
            // shifted by firstId. With firstId 1, the triangle {0, 2, 3} at index 1 becomes "2 1 3
            // 4".
            lines.AddRange(Triangles.Select((t, i) => string.Join(" ", new[] { i }.Concat(t).Select(id => id + firstId))));
            File.WriteAllLines(filePath, lines);
        }
    }
}
