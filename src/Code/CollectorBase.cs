/*
 * Base for collectors that turn a period into snapshot items. Each instance keeps its session, the
 * exporter type it is built for and a config read once in the constructor, and subclasses use
 * CheckAdditionalCondition to filter rows.
 */
using System;
using System.Collections.Generic;
using Soneta.Business;
using Soneta.Types;

namespace DorbeNor.Enova.Export.VALTARO
{
    public abstract class CollectorBase
    {
        private readonly ExporterEnovaConfig config;

        protected CollectorBase(Session session, ExporterTypeOption expectedSupport)
        {
            Session = session;
            config = new ExporterEnovaConfig(Session);
            ExpectedSupport = expectedSupport;
        }

        public abstract IEnumerable<ISnapshotItem> Collect(FromTo period);

        protected Session Session { get; }

        protected ExporterTypeOption ExpectedSupport { get; }

        protected bool CheckAdditionalCondition(Row current, string source)
        {
            // A row passes when the configured feature is not defined on it, and a null name is
            // looked up as an empty string. Otherwise the feature's bool value for the given
            // source as of today decides.
            return !current.Features.Definitions.Contains(config.AdditionalConditionFeatureName ?? string.Empty) ||
                   current.Features.GetBool(config.AdditionalConditionFeatureName, source, Date.Today);
        }
    }
}
