// Stands in for FloodedRenderEngine.RenderItems (the maker's engine): the code imports the
// namespace but uses nothing from it.
namespace FloodedRenderEngine.RenderItems
{
	internal static class NamespacePlaceholder
	{
	}
}
