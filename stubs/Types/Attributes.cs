// Stand-in of enova365 (Soneta.Types) for running the add-on outside the host.
namespace Soneta.Types
{
    /// <summary>The text shown for a class, member or enum value.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class CaptionAttribute : Attribute
    {
        public CaptionAttribute(string text)
        {
            Text = text;
        }

        public string Text { get; }

        /// <summary>The Caption of the enum value's member, else the value's name.</summary>
        public static string EnumToString(Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var caption = field == null ? null : (CaptionAttribute)GetCustomAttribute(field, typeof(CaptionAttribute));
            return caption?.Text ?? value.ToString();
        }
    }

    /// <summary>The longest text a property takes.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class MaxLengthAttribute : Attribute
    {
        public MaxLengthAttribute(int length)
        {
            Length = length;
        }

        public int Length { get; }
    }

    /// <summary>The value must be given.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class RequiredAttribute : Attribute
    {
    }

    /// <summary>The order of a property on a form.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Method)]
    public sealed class PriorityAttribute : Attribute
    {
        public PriorityAttribute(int priority)
        {
            Priority = priority;
        }

        public int Priority { get; }
    }
}
