using System;

namespace Welrizo.Common.Attributes
{
    /// <summary>
    /// Gives an enum member an index, read by EnumExtensions.GetIndexAttribute
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = false)]
    public sealed class IndexAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the IndexAttribute class using the specified index
        /// </summary>
        /// <param name="index">An index</param>
        public IndexAttribute(int index)
        {
            this.index = index;
        }

        private int index;

        /// <summary>
        /// Gets the index of the enum member
        /// </summary>
        public int Index
        {
            get
            {
                return this.index;
            }
        }
    }
}
