// Stand-in of enova365 (Soneta.Business) for running the add-on outside the host.
namespace Soneta.Business
{
    /// <summary>A long text value. default(MemoText) is MemoText.Empty (""); converts to and from string.</summary>
    public readonly struct MemoText : IEquatable<MemoText>
    {
        private readonly string text;

        public MemoText(string text)
        {
            this.text = text;
        }

        public static readonly MemoText Empty = default;

        public override string ToString() => text ?? string.Empty;

        public bool Equals(MemoText other) => ToString() == other.ToString();
        public override bool Equals(object obj) => obj is MemoText other && Equals(other);
        public override int GetHashCode() => ToString().GetHashCode();
        public static bool operator ==(MemoText a, MemoText b) => a.Equals(b);
        public static bool operator !=(MemoText a, MemoText b) => !a.Equals(b);

        public static implicit operator string(MemoText memo) => memo.ToString();
        public static implicit operator MemoText(string text) => new MemoText(text);
    }
}
