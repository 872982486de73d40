// Stands in for XNA 4.0's Microsoft.Xna.Framework.Net, which the code names only in `using` lines:
// a namespace exists once it holds a type, so it holds this empty one.
namespace Microsoft.Xna.Framework.Net
{
    internal static class NetPlaceholder
    {
    }
}
