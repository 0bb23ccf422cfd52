/*
 * Typed row and table classes for absence mappings. Both table classes return the first mapping,
 * in WgCondition order, whose stored row condition accepts a given absence, or null when none
 * matches.
 */
using Soneta.Business;
using Soneta.Kalend;

namespace DorbeNor.Enova.Export.VALTARO
{
    public class AbsenceMapping : ExportVALTAROModule.AbsenceMappingRow
    {
    }

    public class AbsenceZbiegMapping : ExportVALTAROModule.AbsenceZbiegMappingRow
    {
    }

    public class AbsMappings : ExportVALTAROModule.AbsenceMappingTable
    {
        public AbsenceMapping GetMapping(INieobecnosc nieobecnosc)
        {
            foreach (AbsenceMapping mapping in WgCondition)
            {
                // Each mapping's Condition text is compiled and evaluated against the absence, in
                // a context cloned for the session of the absence's definition. The first accepted
                // mapping wins, so key order decides between overlapping conditions.
                if (RowCondition.Compile(mapping.Condition).IsAccepted(new AccessorContext
                    {
                        EditValue = nieobecnosc,
                        Context = Context.Empty.Clone(nieobecnosc.Definicja.Session)
                    }))
                {
                    return mapping;
                }
            }

            return null;
        }
    }

    public class AbsZbiegMappings : ExportVALTAROModule.AbsenceZbiegMappingTable
    {
        public AbsenceZbiegMapping GetMapping(INieobecnosc nieobecnosc)
        {
            foreach (AbsenceZbiegMapping mapping in WgCondition)
            {
                // Uses the same first-match rule as AbsMappings.GetMapping, applied to the
                // concurrence mapping table.
                if (RowCondition.Compile(mapping.Condition).IsAccepted(new AccessorContext
                    {
                        EditValue = nieobecnosc,
                        Context = Context.Empty.Clone(nieobecnosc.Definicja.Session)
                    }))
                {
                    return mapping;
                }
            }

            return null;
        }
    }
}
