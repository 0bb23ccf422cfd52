/*
 * Runs one exporter for a period and turns its output into a CSV file. Rows are written into
 * memory and saved into the exporter's snapshot in a committed transaction. The snapshot's data is
 * then handed to Store, which must be set before Run is called.
 */
using System;
using System.Globalization;
using DorbeNor.Utils.Core.Parsers.Csv;
using System.IO;
using System.Text;

namespace DorbeNor.Enova.Export.VALTARO
{
    public class Runner
    {
        public DataStore Store { get; set; }

        public void Run(ExporterBase exporter, Soneta.Types.FromTo period)
        {
            using (var memoryStream = new MemoryStream())
            {
                // The file uses commas, invariant culture, UTF-8 without a byte order mark and no
                // header row.
                using (var csvWriter = new CsvWriter(memoryStream, new UTF8Encoding(false))
                {
                    Delimiter = ',',
                    CultureInfo = CultureInfo.InvariantCulture,
                    IgnoreHeader = true,
                    Quote = '"',
                })
                {
                    foreach (var output in exporter.Run(period))
                    {
                        switch (output)
                        {
                            case string[] cells:
                                csvWriter.WriteRow(cells);
                                break;
                            case IRecordVALTARO record:
                                csvWriter.WriteRow(record);
                                break;
                            default:
                                // Any other item, null included, stops the export with an
                                // exception before the snapshot is saved.
                                throw new Exception("Unsupported record type: " + output?.GetType().FullName);
                        }
                    }
                }

                using (var t = exporter.Session.Logout(true))
                {
                    exporter.Snapshot.SetFile(exporter.PrepareFileName(), memoryStream.ToArray());
                    t.Commit();
                }
                // PrepareFileName is called again here, so the stored name matches the snapshot's
                // name only if it returns the same value on each call.
                Store.Store(exporter.PrepareFileName(), exporter.Snapshot.FileData);
            }
        }

        
    }
}
