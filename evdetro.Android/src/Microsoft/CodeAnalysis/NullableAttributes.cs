#pragma warning disable
namespace Microsoft.CodeAnalysis
{
    using System;

    [AttributeUsage(validOn: AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Delegate, Inherited = false)]
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}

namespace System.Runtime.CompilerServices
{
    using System;

    #region All

    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Event |
        AttributeTargets.Field |
        AttributeTargets.GenericParameter |
        AttributeTargets.Parameter |
        AttributeTargets.Property |
        AttributeTargets.ReturnValue,
        AllowMultiple = false,
        Inherited = false)]
    [Microsoft.CodeAnalysis.Embedded]
    internal sealed class NullableAttribute : Attribute
    {
        /// <summary>
        /// One byte per annotated type position. The byte constructor wraps its value in a
        /// one-element array; the array constructor keeps the caller's array reference without
        /// copying it.
        /// </summary>
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte value)
        {
            NullableFlags = new byte[] { value };
        }
        public NullableAttribute(byte[] value)
        {
            NullableFlags = value;
        }
    }

    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Delegate |
        AttributeTargets.Interface |
        AttributeTargets.Method |
        AttributeTargets.Struct,
        AllowMultiple = false,
        Inherited = false)]
    [Microsoft.CodeAnalysis.Embedded]
    internal sealed class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// A single flag that applies to the whole annotated class, struct, interface, delegate or
        /// method.
        /// </summary>
        public readonly byte Flag;

        public NullableContextAttribute(byte value)
        {
            Flag = value;
        }
    }
    #endregion
}
#pragma warning restore
