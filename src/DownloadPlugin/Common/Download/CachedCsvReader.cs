/*
 * Reads a whole CSV text into memory when constructed, skipping blank lines and, if asked, the
 * first non-blank line as a header. ReadNextRecord then walks the records, and the indexer returns
 * trimmed fields of the current record.
 */
using System.Collections.Generic;
using System.IO;

namespace Game.DownloadPlugin.Common.Download
{
    /// <summary>
    /// reads every record of a csv text at once, then hands them out one by one
    /// </summary>
    public class CachedCsvReader
    {
        private List<string[]> records = new List<string[]>();
        /// <summary>
        /// Stays -1 until the first ReadNextRecord that returns true, so the indexer may be used
        /// only after such a call.
        /// </summary>
        private int current = -1;

        public CachedCsvReader(TextReader reader, bool hasHeaders)
        {
            string line;
            bool header = hasHeaders;
            while ((line = reader.ReadLine()) != null)
            {
                // Whitespace-only lines are dropped before the header check, so a leading blank
                // line is never taken as the header.
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                if (header)
                {
                    header = false;
                    continue;
                }
                // Fields are split at each comma, so the line "a, b" gives "a" and " b", which the
                // indexer trims to "b".
                records.Add(line.Split(','));
            }
        }

        public bool ReadNextRecord()
        {
            // Once the end is reached, current stays on the last record and every further call
            // returns false.
            if (current + 1 >= records.Count)
            {
                return false;
            }
            current++;
            return true;
        }

        public string this[int field]
        {
            get { return records[current][field].Trim(); }
        }
    }
}
