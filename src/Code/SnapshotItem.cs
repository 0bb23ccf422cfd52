/*
 * Base for snapshot item rows. It keeps AcceptedExporters and its text form, SupportedViews, in
 * step. Setting the flags rewrites the text as their captions, and setting the text to a number
 * reads it as a flags mask instead.
 */
using System;
using Soneta.Business;
using Soneta.Types;
using DorbeNor.Utils.ExtensionMethods;

namespace DorbeNor.Enova.Export.VALTARO
{
    public abstract class SnapshotItem : ExportVALTAROModule.SnapshotItemRow
    {
        public const string DeletedTag = "<<DELETED>>";

        protected SnapshotItem(RowCreator creator) : base(creator)
        {
        }

        protected SnapshotItem(SnapshotItemType typ, Snapshot snapshot) : base(typ, snapshot)
        {
        }

        public override ExporterTypeOption AcceptedExporters
        {
            get => base.AcceptedExporters;
            // Updates the caption text straight away, so the two properties never drift apart
            // after this setter runs.
            set
            {
                base.AcceptedExporters = value;
                SupportedViews = GetSupportedViews(value);
            }
        }

        public override string SupportedViews
        {
            get => base.SupportedViews;
            set
            {
                // Example: setting "3" sets AcceptedExporters to mask 3, whose setter stores the
                // caption text, so the raw number is replaced by captions.
                if (int.TryParse(value, out var maskInt))
                {
                    AcceptedExporters = (ExporterTypeOption)maskInt;
                }
                else
                {
                    base.SupportedViews = value;
                }
            }
        }

        /// <summary>
        /// Joins with " | " the caption of each flag set in the mask, skipping None. When no flag
        /// matches, for example mask 0, the caption of None is returned.
        /// </summary>
        private static string GetSupportedViews(ExporterTypeOption flags)
        {
            string s = string.Empty;
            foreach (ExporterTypeOption value in Enum.GetValues(typeof(ExporterTypeOption)))
            {
                if (flags.HasFlag(value) && value != ExporterTypeOption.None)
                {
                    s += @" | " + CaptionAttribute.EnumToString(value);
                }
            }

            if (string.IsNullOrWhiteSpace(s))
            {
                return CaptionAttribute.EnumToString(ExporterTypeOption.None);
            }

            // Removes the separator added before the first caption.
            return s.TrimPrefix(@" | ");
        }
    }
}
