namespace DorbeNor.Enova.Export.VALTARO
{
    /// <summary>
    /// A record of a VALTARO CSV file: its properties marked with CsvColumn are the file's columns.
    /// </summary>
    public interface IRecordVALTARO
    {
    }
}
