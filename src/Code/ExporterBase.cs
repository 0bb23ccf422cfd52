/*
 * Base for exporters. The constructor takes the session from the given sessionable, builds the
 * config from it and keeps the snapshot to fill. Runner calls Run for the rows and PrepareFileName
 * for the file name.
 */
using System;
using System.Collections.Generic;
using Soneta.Business;
using Soneta.Types;

namespace DorbeNor.Enova.Export.VALTARO
{
    public abstract class ExporterBase : ISessionable
    {
        protected ExporterBase(ISessionable sessionable, Snapshot snapshot)
        {
            Session = sessionable.Session;
            Config  = new ExporterEnovaConfig(sessionable);
            Snapshot = snapshot;
        }
        protected CollectorBase Collector  { get; set; }
        public  ExporterEnovaConfig Config { get; }
        public  Snapshot   Snapshot { get; }
        public  Session    Session  { get; }
        /// <summary>
        /// Taken in UTC when the object is created, unless assigned later.
        /// </summary>
        public DateTime CurrentDateTime { get; set; } = DateTime.UtcNow;

        public abstract IEnumerable<object> Run(FromTo period);
        public abstract string              PrepareFileName();

    }
}
