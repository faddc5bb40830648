/*
 * Turns comma-separated text into FolderData records, one record per data row.
 */
using System.Collections.Generic;
using UnityEngine;

public static class DataController
{
    public static char csvSeparator = ',';

    public static List<FolderData> ParseDropTable(string csv)
    {
        List<FolderData> folders = new List<FolderData>();
        List<string> lines = new List<string>(csv.Split('\n'));

        int lineIndex = 0;
        foreach (string line in lines)
        {
            // The first line is treated as a header and skipped.
            if (lineIndex > 0)
            {
                List<string> fields = new List<string>(line.Split(csvSeparator));

                // Rows with fewer than five fields are dropped, and fields after the fifth are
                // ignored. There is no quote handling, and a trailing '\r' stays in the state
                // field.
                if (fields.Count >= 5)
                {
                    FolderData folder = new FolderData();
                    folder.directory = fields[0];
                    folder.rights = fields[1];
                    folder.owner = fields[2];
                    folder.type = fields[3];
                    folder.state = fields[4];
                    folders.Add(folder);
                }
            }

            lineIndex++;
        }

        return folders;
    }
}
