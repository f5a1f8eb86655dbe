// Stand-in for DeepCopyCSharp.DeepCopyHelper: a deep copy of an object graph, handed on to DeepCloner.
using Force.DeepCloner;

namespace DeepCopyCSharp
{
    public static class DeepCopyHelper
    {
        public static T DeepCopy<T>(T obj)
        {
            return obj.DeepClone();
        }
    }
}
