/*
 * Holds a day type paired with a starting time of day.
 */
using Soneta.Kalend;
using Soneta.Types;

namespace DorbeNor.Enova.Export.VALTARO.WorkingTime
{
    public class WorkingTimeDay
    {
        public TypDnia TypDnia { get; set; }

        public Time OdGodziny { get; set; }
    }
}
