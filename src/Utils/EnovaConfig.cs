/*
 * Base for typed settings kept in the session's configuration under a slash-joined node path. A
 * derived property calls GetValue or SetValue without a name, and its own name becomes the last
 * key segment, so nodes A and B with property C use key A/B/C. A missing value gives the default,
 * and a stored value of another type throws on the cast.
 */
using System.Runtime.CompilerServices;
using Soneta.Business;

namespace DorbeNor.Utils.Enova
{
    /// <summary>
    /// Typed configuration values kept under one node path of the database's configuration.
    /// </summary>
    public class EnovaConfig : ISessionable
    {
        private readonly string path;

        public EnovaConfig(ISessionable sessionable, params string[] nodes)
        {
            Root = sessionable;
            path = string.Join("/", nodes);
        }

        public ISessionable Root { get; }

        public Session Session => Root.Session;

        protected T GetValue<T>([CallerMemberName] string name = null)
        {
            return GetValue(name, default(T));
        }

        protected T GetValue<T>(string name, T defaultValue)
        {
            var value = Session.Config[path + "/" + name];
            if (value == null)
            {
                return defaultValue;
            }
            return (T)value;
        }

        protected void SetValue<T>(T value, [CallerMemberName] string name = null)
        {
            SetValue(name, value);
        }

        protected void SetValue<T>(string name, T value)
        {
            Session.Config[path + "/" + name] = value;
        }
    }
}
