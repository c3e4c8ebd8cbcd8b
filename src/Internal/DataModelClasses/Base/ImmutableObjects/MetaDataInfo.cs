/*
 * Holds author, UTC creation time and description as settable values and gives them value
 * equality: instances match when all three match, and the hash combines the same three values.
 */
using System;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects
{
    internal abstract class MetaDataInfo : ImmutableObject, IMetaDataInfo, IEquatable<MetaDataInfo>
    {
        public virtual string Author
        {
            get;
            set;
        }

        public virtual DateTime CreationDateTimeUtc
        {
            get;
            set;
        }

        public virtual string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates whether the current <see cref="MetaDataInfo"/> instance is equal to another one.
        /// </summary>
        /// <param name="other">A <see cref="MetaDataInfo"/> instance to compare with this instance.</param>
        /// <returns>true if the current instance is equal to the other parameter; otherwise, false.</returns>
        public bool Equals(MetaDataInfo other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // string.Equals compares ordinally and treats two null strings as equal, so null
            // authors or descriptions on both sides still match.
            if (string.Equals(Author, other.Author))
            {
                if (CreationDateTimeUtc.Equals(other.CreationDateTimeUtc))
                {
                    return string.Equals(Description, other.Description);
                }
            }

            return false;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact runtime type must match here, while the typed overload skips this check
            // and compares only the three values.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((MetaDataInfo)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Null strings count as 0, so with both strings null the hash is the date's hash
                // times 397; the hash follows settable properties, so they must not change while
                // the instance is a key in a hashed collection.
                var hashCode = Author is not null ? Author.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ CreationDateTimeUtc.GetHashCode();
                hashCode = (hashCode * 397) ^ (Description is not null ? Description.GetHashCode() : 0);
                return hashCode;
            }
        }

        /// <summary>
        /// The static object.Equals returns true for two nulls and false for one null before
        /// calling the virtual Equals(object).
        /// </summary>
        public static bool operator ==(MetaDataInfo left, MetaDataInfo right) => Equals(left, right);

        public static bool operator !=(MetaDataInfo left, MetaDataInfo right) => !Equals(left, right);
    }
}
