// Stands in for System.Runtime.InteropServices.TypeIdentifierAttribute inside namespace zkemkeeper only.
// The linked src/zkemkeeper/Events.cs marks its delegate [TypeIdentifier], which would make the compiled delegate
// an embedded interop type that no other assembly can use (CS1748); this same-named attribute takes precedence in
// that file, so the delegate compiles as an ordinary type.
using System;

namespace zkemkeeper
{
    [AttributeUsage(AttributeTargets.Delegate)]
    internal sealed class TypeIdentifierAttribute : Attribute
    {
        public TypeIdentifierAttribute(string scope, string identifier)
        {
        }
    }
}
