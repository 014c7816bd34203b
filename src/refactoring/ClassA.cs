/*
 * Declares an empty internal class with only a parameterless constructor.
 */
namespace refactoring
{
    internal class ClassA
    {
        public ClassA()
        {
        }
    }
}
