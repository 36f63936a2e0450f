using System;
using System.Reflection;

namespace Welrizo.Common.Reflection
{
    /// <summary>
    /// Defines a product ID for an assembly
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false)]
    public sealed class AssemblyProductIdAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the AssemblyProductIdAttribute class using the specified type
        /// </summary>
        /// <param name="productId">A product ID</param>
        public AssemblyProductIdAttribute(int productId)
        {
            // The value is fixed here and has no setter, so the number in the assembly attribute
            // is its only source.
            this.productId = productId;
        }

        private int productId;

        /// <summary>
        /// Gets a product ID from custom attributes applied to the running assembly
        /// </summary>
        public int ProductId
        {
            get
            {
                return this.productId;
            }
        }
    }
}
