// Stand-in for the outside library that reads and writes the model and grid files in the real
// product, which can't be had here. A file is plain text, one "keyword = value" line each (a grid
// row, a node, a boundary a line), its numbers written and read with the invariant culture.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace KeywordFiles
{
    public class KeywordFile
    {
        private const string Separator = " = ";
        private readonly List<KeyValuePair<string, string>> _lines = new List<KeyValuePair<string, string>>();

        public void Load(string filePath)
        {
            _lines.Clear();
            foreach (var line in File.ReadAllLines(filePath))
            {
                var separator = line.IndexOf(Separator, StringComparison.Ordinal);
                _lines.Add(new KeyValuePair<string, string>(line.Substring(0, separator), line.Substring(separator + Separator.Length)));
            }
        }

        public void Save(string filePath)
        {
            File.WriteAllLines(filePath, _lines.Select(l => l.Key + Separator + l.Value));
        }

        public string Get(string key)
        {
            return _lines.FirstOrDefault(l => l.Key == key).Value;
        }

        /// <summary>
        /// Replaces every line of the keyword with one line a value.
        /// </summary>
        public void Set(string key, params string[] values)
        {
            _lines.RemoveAll(l => l.Key == key);
            _lines.AddRange(values.Select(v => new KeyValuePair<string, string>(key, v)));
        }

        /// <summary>
        /// Gives the numbers of each line of the keyword.
        /// </summary>
        public List<double[]> GetNumbers(string key)
        {
            return _lines.Where(l => l.Key == key)
                .Select(l => l.Value.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray())
                .ToList();
        }

        public void SetNumbers(string key, IEnumerable<IEnumerable<double>> rows)
        {
            Set(key, rows.Select(r => string.Join(" ", r.Select(v => v.ToString(CultureInfo.InvariantCulture)))).ToArray());
        }
    }
}
