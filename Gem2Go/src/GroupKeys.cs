using System.Collections.Generic;

namespace Gem2Go
{
    /// <summary>
    /// The municipality number of an item as a grouping key (equal when the numbers are).
    /// </summary>
    public class j<T>
    {
        public j(T onrGnrAsInt)
        {
            this.onrGnrAsInt = onrGnrAsInt;
        }

        public T onrGnrAsInt { get; }

        public override bool Equals(object obj)
        {
            return obj is j<T> other && EqualityComparer<T>.Default.Equals(onrGnrAsInt, other.onrGnrAsInt);
        }

        public override int GetHashCode()
        {
            return EqualityComparer<T>.Default.GetHashCode(onrGnrAsInt);
        }
    }

    /// <summary>
    /// A municipality number as a grouping key (equal when the numbers are).
    /// </summary>
    public class RefTupel<T> : j<T>
    {
        public RefTupel(T onrGnrAsInt) : base(onrGnrAsInt)
        {
        }
    }

    /// <summary>
    /// An id with its name as a grouping key (equal when both are).
    /// </summary>
    public class RefTupel<TId, TBez>
    {
        public RefTupel(TId id, TBez bez)
        {
            this.id = id;
            this.bez = bez;
        }

        public TId id { get; }
        public TBez bez { get; }

        public override bool Equals(object obj)
        {
            return obj is RefTupel<TId, TBez> other && EqualityComparer<TId>.Default.Equals(id, other.id) && EqualityComparer<TBez>.Default.Equals(bez, other.bez);
        }

        public override int GetHashCode()
        {
            return (EqualityComparer<TId>.Default.GetHashCode(id) * 397) ^ EqualityComparer<TBez>.Default.GetHashCode(bez);
        }
    }
}
