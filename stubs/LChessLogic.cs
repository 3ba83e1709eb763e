// Declares the namespace LChessLogic, which three window scripts import without using anything
// from it. A namespace exists for another assembly only through a type, hence the empty one.
namespace LChessLogic
{
    internal static class NamespaceMarker
    {
    }
}
