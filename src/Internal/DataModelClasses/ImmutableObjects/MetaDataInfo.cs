/*
 * Holds an executable application's author, UTC creation time and description. Equality and
 * hashing cover exactly these three values, so two records with different parents can compare
 * equal. ExecutableApplication.Initialize creates one filled with the current time and user.
 */
namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ImmutableObjects
{
    using System;
    using Libraries.DataModel;
    using ModelController.Internal.DataModelClasses.Base;

    internal class MetaDataInfo : ImmutableObject, IMetaDataInfo, IEquatable<MetaDataInfo>
    {
        private IExecutableApplication parent;

        public bool Equals(MetaDataInfo other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // string.Equals is ordinal and null-safe. DateTime.Equals compares ticks only, so
            // times that differ only in Kind compare equal.
            return string.Equals(this.Author, other.Author) && this.CreationDateTimeUtc.Equals(other.CreationDateTimeUtc) && string.Equals(this.Description, other.Description);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Exact runtime-type match, so an instance of a derived type never equals a
            // MetaDataInfo.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((MetaDataInfo)obj);
        }

        public override int GetHashCode()
        {
            // Multiply-by-397 and XOR mixing, with null strings contributing 0; unchecked lets
            // overflow wrap. The hash depends on settable properties, so changing them while the
            // object is in a hashed collection makes it unfindable there.
            unchecked
            {
                var hashCode = (this.Author != null ? this.Author.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ 
                           this.CreationDateTimeUtc.GetHashCode();
                hashCode = (hashCode * 397) ^ (this.Description != null ? this.Description.GetHashCode() : 0);
                return hashCode;
            }
        }

        public static bool operator ==(MetaDataInfo left, MetaDataInfo right)
        {
            // object.Equals handles null on either side before calling the virtual Equals, so
            // comparing with null never throws.
            return Equals(left, right);
        }

        public static bool operator !=(MetaDataInfo left, MetaDataInfo right)
        {
            return !Equals(left, right);
        }

        public string Author { get; set; }

        public DateTime CreationDateTimeUtc { get; set; }

        public string Description { get; set; }

        public IExecutableApplication Parent => parent;

        internal void SetParent(IExecutableApplication newParent)
        {
            parent = newParent;
        }
    }
}
