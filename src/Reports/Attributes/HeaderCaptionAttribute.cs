/*
 * Attribute for fields or properties that holds a pair of header captions, a priority and a
 * delimiter character; no code here reads these values.
 */
using System;

namespace DorbeNor.Enova.Export.VALTARO.Reports.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class HeaderCaptionAttribute : System.Attribute
    {
        public string CaptionPL { get; set; }
        public string CaptionEN { get; set; }
        public int Priority {  get; set; }
        public char Delimiter { get; set; }

        /// <summary>
        /// Every argument is optional: both captions default to empty, priority to 1 and the
        /// delimiter to '/'.
        /// </summary>
        public HeaderCaptionAttribute(string captionPL = "", string captionEN = "", int priority = 1, char delimiter = '/')
        {
            CaptionPL = captionPL;
            CaptionEN = captionEN;
            Priority = priority;
            Delimiter = delimiter;
        }
    }
}
